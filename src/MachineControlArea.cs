/*
 * Links a trigger area to the machine the player operates inside it.
 */
using UnityEngine;

public class MachineControlArea : MonoBehaviour
{
    [SerializeField] private Machine machine;

    public Machine Machine { get { return machine; } }
}
