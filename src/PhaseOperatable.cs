/*
 * Sets a phase value from the left stick's direction. X toggles Waiting and Active, A collects
 * while Active, and the stick angle goes to Interactable.ChangeValue.
 */
using UnityEngine;

public class PhaseOperatable : Operatable
{
    private float value;

    public PhaseOperatable(Machine machine) : base(machine)
    {
    }

    public override void OnUpdate()
    {
    }

    public override void OnXButtonDown()
    {
        if (machine.Interactable.m_Interactions.m_State == Interactions.State.Waiting)
            machine.Interactable.ChangeState(Interactions.State.Active);
        else if (machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
            machine.Interactable.ChangeState(Interactions.State.Waiting);
    }

    public override void OnAButtonDown()
    {
        if (machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
            machine.Interactable.ChangeState(Interactions.State.Collected);
    }

    public override void OnLeftStickValueChanged(Vector2 value)
    {
        // A released stick has no direction, so it keeps the phase set.
        if (value == Vector2.zero)
            return;

        // Vector2.Angle is unsigned, 0 to 180 degrees, so right gives 0, up and down both give
        // 0.5, and left gives 1.
        this.value = Vector2.Angle(Vector2.right, value) / 180f;

        machine.Interactable.ChangeValue(this.value);
    }
}
