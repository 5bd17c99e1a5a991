/*
 * Marks a trigger area where the player drops a carried orb.
 */
using UnityEngine;

public class LauncherMachine : MonoBehaviour
{
}
