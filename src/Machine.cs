/*
 * Configures one machine for a level and relays its interaction to the level and its visuals.
 * AssignInteractionType picks the sprite, the button objects, the initial state and the Operatable
 * that the player's input is sent to. Value changes from the Interactable go to LevelManager as
 * wave height, length or phase, and reaching Collected hides the button objects. IsOperatable and
 * IsCurrentlyOperating read the operatable, type and state to report whether the machine can be
 * started or is in use. AnimateButtonClick flips between the two button objects of height and
 * energy machines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Machine : MonoBehaviour
{
    [SerializeField] private LevelManager levelManager;
    [SerializeField] private Interactable interactable;
    [SerializeField] private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Two alternating button poses for height machines; ToggleButtonGOs shows one at a time.
    /// </summary>
    [SerializeField] private GameObject heightButtonGO1;
    [SerializeField] private GameObject heightButtonGO2;

    [SerializeField] private GameObject energyButtonGO1;
    [SerializeField] private GameObject energyButtonGO2;

    [SerializeField] private List<Sprite> inactiveMachineSprites;
    [SerializeField] private Sprite energyMachineSprite;
    [SerializeField] private Sprite heightMachineSprite;
    [SerializeField] private Sprite lengthMachineSprite;
    [SerializeField] private Sprite phaseMachineSprite;

    private Operatable operatable;

    /// <summary>
    /// Which of the two poses is showing. Height and energy machines share it, and assigning either
    /// type resets it to the first pose.
    /// </summary>
    private bool isButtonGO1Visible = false;

    public Interactable Interactable { 
        get { return interactable; }
    }

    public Operatable Operatable
    {
        get { return operatable; }
    }

    /// <summary>
    /// Handlers are attached on enable and removed on disable, so the interactable field must be
    /// set before the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        interactable.OnValueChanged += OnValueChanged;
        interactable.OnStateChanged += OnStateChanged;
    }

    private void OnDisable()
    {
        interactable.OnValueChanged -= OnValueChanged;
        interactable.OnStateChanged -= OnStateChanged;
    }

    /// <summary>
    /// Gives the current operatable a per-frame tick; a machine of type None has no operatable and
    /// gets none.
    /// </summary>
    private void Update()
    {
        if(operatable != null)
            operatable.OnUpdate();
    }

    public void AssignInteractionType(Interactions.Type interactionType)
    {
        // The type is written first, and each case then replaces the operatable, so an earlier
        // operatable is dropped on reassignment.
        interactable.m_Interactions.SetType(interactionType);
        switch (interactionType)
        {
            case Interactions.Type.None:
                operatable = null;
                interactable.m_Interactions.SetState(Interactions.State.Inactive);
                // UnityEngine.Random.Range with ints excludes the upper bound, so the index stays
                // within the list.
                spriteRenderer.sprite = inactiveMachineSprites[UnityEngine.Random.Range(0, inactiveMachineSprites.Count)];
                heightButtonGO1.SetActive(false);
                heightButtonGO2.SetActive(false);
                energyButtonGO1.SetActive(false);
                energyButtonGO2.SetActive(false);
                break;
            case Interactions.Type.Height:
                operatable = new HeightOperatable(this);
                // Non-None types start Waiting, a state that IsOperatable accepts.
                interactable.m_Interactions.SetState(Interactions.State.Waiting);
                spriteRenderer.sprite = heightMachineSprite;
                heightButtonGO1.SetActive(true);
                heightButtonGO2.SetActive(false);
                isButtonGO1Visible = true;
                energyButtonGO1.SetActive(false);
                energyButtonGO2.SetActive(false);
                break;
            case Interactions.Type.Length:
                operatable = new LengthOperatable(this);
                interactable.m_Interactions.SetState(Interactions.State.Waiting);
                spriteRenderer.sprite = lengthMachineSprite;
                heightButtonGO1.SetActive(false);
                heightButtonGO2.SetActive(false);
                energyButtonGO1.SetActive(false);
                energyButtonGO2.SetActive(false);
                break;
            case Interactions.Type.Phase:
                operatable = new PhaseOperatable(this);
                interactable.m_Interactions.SetState(Interactions.State.Waiting);
                spriteRenderer.sprite = phaseMachineSprite;
                heightButtonGO1.SetActive(false);
                heightButtonGO2.SetActive(false);
                energyButtonGO1.SetActive(false);
                energyButtonGO2.SetActive(false);
                break;
            case Interactions.Type.Energy:
                operatable = new EnergyOperatable(this);
                interactable.m_Interactions.SetState(Interactions.State.Waiting);
                spriteRenderer.sprite = energyMachineSprite;
                energyButtonGO1.SetActive(true);
                energyButtonGO2.SetActive(false);
                isButtonGO1Visible = true;
                heightButtonGO1.SetActive(false);
                heightButtonGO2.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// True only when there is an operatable, the type isn't None and the state isn't Active,
    /// Collected, Dropped or Inactive; a Waiting machine, for example, returns true.
    /// </summary>
    public bool IsOperatable()
    {
        if(operatable == null)
        {
            return false;
        }

        if (interactable.m_Interactions.m_Type == Interactions.Type.None)
        {
            return false;
        }

        if (interactable.m_Interactions.m_State == Interactions.State.Active || interactable.m_Interactions.m_State == Interactions.State.Collected ||
            interactable.m_Interactions.m_State == Interactions.State.Dropped || interactable.m_Interactions.m_State == Interactions.State.Inactive)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Mirrors IsOperatable with Waiting in place of Active among the excluded states, so an Active
    /// machine returns true and a Waiting one false.
    /// </summary>
    public bool IsCurrentlyOperating()
    {
        if (operatable == null)
        {
            return false;
        }

        if (interactable.m_Interactions.m_Type == Interactions.Type.None)
        {
            return false;
        }

        if (interactable.m_Interactions.m_State == Interactions.State.Waiting || interactable.m_Interactions.m_State == Interactions.State.Collected ||
            interactable.m_Interactions.m_State == Interactions.State.Dropped || interactable.m_Interactions.m_State == Interactions.State.Inactive)
        {
            return false;
        }

        return true;
    }

    public void HideEnergyButtons()
    {
        energyButtonGO1.SetActive(false);
        energyButtonGO2.SetActive(false);
    }

    /// <summary>
    /// Only height and energy machines change; for other types the call does nothing.
    /// </summary>
    public void AnimateButtonClick()
    {
        ToggleButtonGOs();
    }

    #region Events
    /// <summary>
    /// Energy and None values are not forwarded to the level.
    /// </summary>
    private void OnValueChanged(float value, Interactions.Type type)
    {
        switch (type)
        {
            case Interactions.Type.Height:
                levelManager.ChangeWaveHeight(value);
                break;
            case Interactions.Type.Length:
                levelManager.ChangeWaveLength(value);
                break;
            case Interactions.Type.Phase:
                levelManager.ChangeWavePhase(value);
                break;
        }
    }

    private void OnStateChanged(Interactions.State state, Interactions.Type type)
    {
        // Once the orb is collected, every button object is hidden whatever the type.
        if(state == Interactions.State.Collected)
        {
            energyButtonGO1.SetActive(false);
            energyButtonGO2.SetActive(false);
            heightButtonGO1.SetActive(false);
            heightButtonGO2.SetActive(false);
        }
    }

    /// <summary>
    /// Example: a height machine showing pose one swaps to pose two and clears the flag; the next
    /// call swaps back.
    /// </summary>
    private void ToggleButtonGOs()
    {
        if (interactable.m_Interactions.m_Type == Interactions.Type.Height)
        {
            if (isButtonGO1Visible)
            {
                heightButtonGO1.SetActive(false);
                heightButtonGO2.SetActive(true);
                isButtonGO1Visible = false;
            }
            else
            {
                heightButtonGO1.SetActive(true);
                heightButtonGO2.SetActive(false);
                isButtonGO1Visible = true;
            }
        }
        else if(interactable.m_Interactions.m_Type == Interactions.Type.Energy)
        {
            if (isButtonGO1Visible)
            {
                energyButtonGO1.SetActive(false);
                energyButtonGO2.SetActive(true);
                isButtonGO1Visible = false;
            }
            else
            {
                energyButtonGO1.SetActive(true);
                energyButtonGO2.SetActive(false);
                isButtonGO1Visible = true;
            }
        }
    }
    #endregion
}
