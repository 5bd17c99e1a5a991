/*
 * Stores an object's Interactions data and broadcasts changes to it: ChangeValue and ChangeState
 * write into m_Interactions before raising OnValueChanged or OnStateChanged with the type, so a
 * handler reading m_Interactions already sees the new value.
 */
using System;
using UnityEngine;

public interface IInteractable 
{
    void ChangeValue(float f);
    void ChangeState(Interactions.State state);
}

//GameObject'in belirttiğimiz kurallara kendini uygulaması için bunu attach ederim
public class Interactable : MonoBehaviour, IInteractable
{ 
    public Interactions m_Interactions;

    public Action<float, Interactions.Type> OnValueChanged;
    public Action<Interactions.State, Interactions.Type> OnStateChanged;

    public void ChangeValue(float value)
    {
        m_Interactions.m_CurrentValue = value;
        if(OnValueChanged != null)
            OnValueChanged(m_Interactions.m_CurrentValue, m_Interactions.m_Type);
    }

    public void ChangeState(Interactions.State state)
    {
        m_Interactions.m_State = state;
        if (OnStateChanged != null)
            OnStateChanged(m_Interactions.m_State, m_Interactions.m_Type);
    }
}
