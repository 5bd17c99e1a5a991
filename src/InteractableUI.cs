/*
 * Mirrors an Interactable on screen. While it is Active, each value change tweens m_MovingPart's
 * fill or rotation over 0.1 seconds, and state changes show, hide or destroy the widget. OnEnable
 * subscribes to the Interactable's events and OnDisable removes the same handlers, so the
 * reference must stay set between them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InteractableUI : MonoBehaviour
{
    [SerializeField] private Interactable m_Interactable;
    [SerializeField] private GameObject m_Container;
    [SerializeField] private Image m_MovingPart;
    private Tween m_Tween;
    private float m_TweendDurationTime = .1f;

    private void OnEnable()
    {
        // With no Interactable assigned, the nearest one up the parent chain is used, and its
        // current state is applied at once so the container starts shown or hidden to match.
        if (m_Interactable == null)
        {
            m_Interactable = GetComponentInParent<Interactable>();
            OnStateChanged(m_Interactable.m_Interactions.m_State, m_Interactable.m_Interactions.m_Type);
        }


        m_Interactable.OnValueChanged += OnValueChanged;
        m_Interactable.OnStateChanged += OnStateChanged;
    }

    private void OnDisable()
    {
        m_Interactable.OnValueChanged -= OnValueChanged;
        m_Interactable.OnStateChanged -= OnStateChanged;
    }

    #region Events
    private void OnValueChanged(float f, Interactions.Type t)
    {
        // Values that arrive while the object isn't Active are ignored, so the widget holds its
        // last pose.
        if (m_Interactable.m_Interactions.m_State == Interactions.State.Active)
        {
            switch (t)
            {
                case Interactions.Type.Energy:
                    m_Tween = m_MovingPart.DOFillAmount(f, m_TweendDurationTime);
                    break;
                case Interactions.Type.Height:
                    m_Tween = m_MovingPart.DOFillAmount(f, m_TweendDurationTime);
                    break;
                // For example, a value of 0.25 turns the part to 90 degrees on z.
                case Interactions.Type.Length:
                    //One cycle is 360 degree
                    m_Tween = m_MovingPart.transform.DORotate(new Vector3(0, 0, f * 360), m_TweendDurationTime);
                    break;
                // Maps 0..1 onto 90 down to -90 degrees: 0 gives 90, 0.5 gives 0 and 1 gives -90.
                case Interactions.Type.Phase:
                    //Represents up to 180 degree
                    m_Tween = m_MovingPart.transform.DORotate(new Vector3(0, 0, (f * -180) + 90), m_TweendDurationTime);
                    break;
                case Interactions.Type.None:
                    break;
            }
        }
    }

    private void OnStateChanged(Interactions.State s, Interactions.Type t)
    {
        switch (s)
        {
            case Interactions.State.Active:
                m_Container.SetActive(true);
                break;
            // Killing the running tween stops it from moving the part after the container hides.
            case Interactions.State.Waiting:
                m_Tween.Kill();
                m_Container.SetActive(false);
                break;
            case Interactions.State.Collected:
                m_Tween.Kill();
                m_Container.SetActive(false);
                Destroy(gameObject);
                break;
            case Interactions.State.Inactive:
                break;
        }
    }
    #endregion

    private void ChangeEnergyValue(float f)
    {
    }
}
