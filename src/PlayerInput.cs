/*
 * Polls one gamepad slot each frame and passes input on through events. The left stick value is
 * sent every frame while anyone listens, and A and X fire only on the frame they are pressed.
 */
using UnityEngine;
using GamepadInput;

public class PlayerInput : MonoBehaviour
{
    [SerializeField]
    GamePad.Index playerIndex;

    public System.Action<Vector2> OnLeftStickValueChanged;
    public System.Action OnAButtonDown;
    public System.Action OnXButtonDown;

    // Update is called once per frame
    void Update()
    {
        if (OnLeftStickValueChanged != null)
        {
            OnLeftStickValueChanged(GamePad.GetAxis(GamePad.Axis.LeftStick, playerIndex));
        }

        if (GamePad.GetButtonDown(GamePad.Button.A, playerIndex)){
            if(OnAButtonDown != null)
            {
                OnAButtonDown();
            }
        }

        if (GamePad.GetButtonDown(GamePad.Button.X, playerIndex)){
            if(OnXButtonDown != null)
            {
                OnXButtonDown();
            }
        }
    }
}
