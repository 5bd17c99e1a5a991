/*
 * Turns circular left-stick motion into a length value between 0 and 1 for its machine. X toggles
 * the machine between Waiting and Active, and A collects it while Active. Each full-tilt stick
 * reading is recorded as a hit and compared with the previous hit to decide the turning direction.
 * The value then steps by 0.01 and goes to Interactable.ChangeValue.
 */
using UnityEngine;

public class LengthOperatable : Operatable
{
    private float value;

    /// <summary>
    /// Up to four recent full-tilt stick readings; Vector2.zero marks an empty slot.
    /// </summary>
    Vector2[] hitSpots;
    /// <summary>
    /// Starts false, and keeps its last setting when two hits are not adjacent cardinal directions,
    /// such as a repeat or a diagonal.
    /// </summary>
    bool isClockwise;

    public LengthOperatable(Machine machine) : base(machine)
    {
        hitSpots = new Vector2[4];
        ResetHitSpots();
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
        if(machine.Interactable.m_Interactions.m_State == Interactions.State.Active)
            machine.Interactable.ChangeState(Interactions.State.Collected);
    }

    public override void OnLeftStickValueChanged(Vector2 value)
    {
        // Only readings whose length is about 1 count, so a partly tilted stick neither records a
        // hit nor changes the value.
        if(Mathf.Approximately(value.magnitude, 1f))
        {
            Vector2 previousHit = Vector2.zero;
            bool didAdd = false;
            // Fills the first empty slot; previousHit ends as the hit stored just before it, or
            // zero when the array was empty.
            for (int i = 0; i < hitSpots.Length; i++)
            {
                if(hitSpots[i] == Vector2.zero)
                {
                    didAdd = true;
                    hitSpots[i] = value;
                    break;
                }
                else
                {
                    previousHit = hitSpots[i];
                }
            }

            // When all four slots are full, previousHit still holds the fourth hit, so the
            // direction check works across the reset.
            if(!didAdd)
            {
                ResetHitSpots();
                hitSpots[0] = value;
            }

            if(previousHit == Vector2.left && value == Vector2.up || 
                previousHit == Vector2.up && value == Vector2.right || 
                previousHit == Vector2.right && value == Vector2.down || 
                previousHit == Vector2.down && value == Vector2.left)
            {
                isClockwise = true;
            }
            if (previousHit == Vector2.left && value == Vector2.down ||
                previousHit == Vector2.down && value == Vector2.right ||
                previousHit == Vector2.right && value == Vector2.up ||
                previousHit == Vector2.up && value == Vector2.left)
            {
                isClockwise = false;
            }

            // Example: value 0.50, previous hit left and new hit up give clockwise, so the value
            // becomes 0.51.
            if (isClockwise)
            {
                this.value += .01f;
            }
            else
            {
                this.value -= .01f;
            }

            if (this.value > 1f) this.value = 1f;
            if (this.value < 0f) this.value = 0f;

            machine.Interactable.ChangeValue(this.value);
        }
    }

    private void ResetHitSpots()
    {
        for (int i = 0; i < hitSpots.Length; i++)
        {
            hitSpots[i] = Vector2.zero;
        }
    }
}
