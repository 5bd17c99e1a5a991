/*
 * Runs an energy machine. X switches the interactable between Waiting and Active until A starts
 * charging. After that, each frame raises a value from zero until it reaches 1, and the
 * interactable is then marked Collected.
 */
using UnityEngine;

public class EnergyOperatable : Operatable
{
    /// <summary>
    /// Set once by A and never cleared, so after charging starts, further A and X presses do
    /// nothing.
    /// </summary>
    bool isStarted;
    float value;
    private float valueIncreasePerUpdate = 0.25f;

    public EnergyOperatable(Machine machine) : base(machine)
    {

    }

    public override void OnUpdate()
    {
        if(isStarted && machine.Interactable.m_Interactions.m_State != Interactions.State.Collected)
        {
            // Scaled by frame time: at 0.25 per second the value goes from 0 to 1 in about four
            // seconds.
            value += valueIncreasePerUpdate * Time.deltaTime;
            machine.Interactable.ChangeValue(value);

            if(value >= 1f)
            {
                machine.Interactable.ChangeState(Interactions.State.Collected);
            }
        }
    }

    public override void OnXButtonDown()
    {
        if(isStarted)
        {
            return;
        }

        if (machine.Interactable.m_Interactions.m_State == Interactions.State.Waiting)
        {
            machine.Interactable.ChangeState(Interactions.State.Active);
        }

        else if (machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
        {
            machine.Interactable.ChangeState(Interactions.State.Waiting);
        }
    }

    public override void OnAButtonDown()
	{
        if(!isStarted)
        {
            machine.HideEnergyButtons();
            machine.AnimateButtonClick();
            isStarted = true;
        }
	}

    public override void OnLeftStickValueChanged(Vector2 value)
    {
        return;
    }
}
