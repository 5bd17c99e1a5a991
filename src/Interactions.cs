/*
 * Serializable data for one interactable: the kind of job it has, which of five states it is in,
 * and its current value.
 */
using UnityEngine;

[System.Serializable]
public class Interactions 
{
	public enum Type
	{
		Height, Length, Phase, Energy, None
	}

    public enum State
    {
        Inactive, Waiting, Active, Collected, Dropped
    }
    
    // -------------------
    // Data
    // -------------------
    public float m_CurrentValue;
	public Type m_Type;
    public State m_State;
    
    public void SetState(State state)
    {
        m_State = state;
    }

	public void SetType(Type type)
	{
		m_Type = type;
	}

}
