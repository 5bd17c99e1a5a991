/*
 * Runs a height machine. The value starts at a random point below 0.5, drains while the
 * interactable is Active and rises with each A press. X moves the state from Waiting to Active,
 * then from Active to Collected.
 */
using UnityEngine;


public class HeightOperatable : Operatable
{
    float value;

    private float valueDecreasePerUpdate = 0.2f;
    private float valueIncrementPerButtonDown = 0.05f;

    public HeightOperatable (Machine machine) :  base(machine)
    {
        // With float bounds this gives a float from 0 to 0.5, and it is passed to the interactable
        // at once, before any update runs.
        value = Random.Range(0, 0.5f);
        machine.Interactable.ChangeValue(value);
    }

    public override void OnUpdate()
    {
        if(machine.Interactable.m_Interactions.m_State != Interactions.State.Active)
        {
            return;
        }
        // Drains 0.2 per second and is then clamped to the range 0 to 1; a value pushed above 1 by
        // A presses is cut back to 1 here.
        value -= valueDecreasePerUpdate * Time.deltaTime;
        if(value < 0)
        {
            value = 0;
        }

		if(value > 1)
		{
			value = 1;
		}

        machine.Interactable.ChangeValue(value);
    }

    public override void OnXButtonDown()
    {
        if (machine.Interactable.m_Interactions.m_State == Interactions.State.Waiting)
        {
            machine.Interactable.ChangeState(Interactions.State.Active);
        }

        else if (machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
        {
            machine.Interactable.ChangeState(Interactions.State.Collected);
        }
    }

    public override void OnAButtonDown()
    {
        if (machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
        {
            value += valueIncrementPerButtonDown;
            machine.Interactable.ChangeValue(value);
            machine.AnimateButtonClick();
        }
    }

    public override void OnLeftStickValueChanged(Vector2 value)
    {
        return;
    }
}
