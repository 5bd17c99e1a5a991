/*
 * Maps named gamepad buttons, sticks, D-pad and triggers onto Unity's legacy Input API for a
 * chosen controller slot. Buttons become joystick KeyCodes through GetKeycode and are read with
 * GetKey, GetKeyDown or GetKeyUp. Sticks, D-pad and triggers become axis names built from a prefix
 * plus the slot number and are read with GetAxis or GetAxisRaw. GetState calls all of these to
 * fill a GamepadState snapshot. The class keeps no state, so every call reads the current frame's
 * input.
 */
using UnityEngine;

namespace GamepadInput {
    public static class GamePad {
        /// <summary>
        /// Picks the TriggersL_ or TriggersR_ axis prefix in GetTrigger.
        /// </summary>
        public enum Trigger {
            LeftTrigger = 0,
            RightTrigger
        }

        /// <summary>
        /// Each value picks a pair of axis-name prefixes in GetAxis: L_, R_ or DPad_, followed by
        /// XAxis_ and YAxis_.
        /// </summary>
        public enum Axis {
            LeftStick = 0,
            RightStick,
            Dpad
        }

        /// <summary>
        /// The order here does not set the joystick button numbers; GetKeycode maps each name
        /// explicitly, for example LeftShoulder to button 4 and RightShoulder to button 5.
        /// </summary>
        public enum Button {
            A = 0,
            B,
            X,
            Y,
            LeftShoulder,
            RightShoulder,
            Back,
            Start,
            LeftStick,
            RightStick
        }

        /// <summary>
        /// The numeric value is appended to axis names, so Any gives the suffix 0 and One through
        /// Four give 1 to 4. For buttons, Any maps to the unnumbered JoystickButton codes, which
        /// match a press on any joystick.
        /// </summary>
        public enum Index {
            Any = 0,
            One,
            Two,
            Three,
            Four
        }

        /// <summary>
        /// True only on the frame the mapped key goes down; a button and slot pair with no mapping
        /// is read as KeyCode.None.
        /// </summary>
        public static bool GetButtonDown(Button button, Index controlIndex) {
            KeyCode key = GetKeycode(button, controlIndex);
            return Input.GetKeyDown(key);
        }

        /// <summary>
        /// True only on the frame the mapped key is released.
        /// </summary>
        public static bool GetButtonUp(Button button, Index controlIndex) {
            KeyCode key = GetKeycode(button, controlIndex);
            return Input.GetKeyUp(key);
        }

        /// <summary>
        /// True on every frame the mapped key is held; GetState uses this form.
        /// </summary>
        public static bool GetButton(Button button, Index controlIndex) {
            KeyCode key = GetKeycode(button, controlIndex);
            return Input.GetKey(key);
        }

        /// <summary>
        /// Returns a stick or the D-pad as a 2D vector. When raw is true it reads GetAxisRaw, which
        /// skips the Input Manager's smoothing, instead of GetAxis. Example: LeftStick with
        /// Index.Two reads L_XAxis_2 and L_YAxis_2.
        /// </summary>
        public static Vector2 GetAxis(Axis axis, Index controlIndex, bool raw = false) {
            string xAxis = string.Empty;
            string yAxis = string.Empty;

            switch (axis) {
                case Axis.LeftStick:
                    xAxis = "L_XAxis_" + (int)controlIndex;
                    yAxis = "L_YAxis_" + (int)controlIndex;
                    break;
                case Axis.RightStick:
                    xAxis = "R_XAxis_" + (int)controlIndex;
                    yAxis = "R_YAxis_" + (int)controlIndex;
                    break;
                case Axis.Dpad:
                    xAxis = "DPad_XAxis_" + (int)controlIndex;
                    yAxis = "DPad_YAxis_" + (int)controlIndex;
                    break;
            }

            // Starts at zero and stays zero for any read that throws. A missing axis name
            // therefore yields (0,0), or keeps an x value that was already read if only the y read
            // fails.
            Vector2 axisValue = Vector3.zero;
            try {
                if (!raw) {
                    axisValue.x = Input.GetAxis(xAxis);
                    axisValue.y = Input.GetAxis(yAxis);
                } else {
                    axisValue.x = Input.GetAxisRaw(xAxis);
                    axisValue.y = Input.GetAxisRaw(yAxis);
                }
            } catch (System.Exception e) {
                // Unity throws when an axis name is not defined in the Input Manager; the error is
                // logged and the method still returns instead of passing the exception on.
                Debug.LogError(e);
                Debug.LogWarning("Input axes are not set correctly!");
            }


            return axisValue;
        }

        /// <summary>
        /// Reads one trigger as a single float from TriggersL_n or TriggersR_n, where n is the slot
        /// number; for example, RightTrigger on Index.One reads TriggersR_1.
        /// </summary>
        public static float GetTrigger(Trigger trigger, Index controlIndex, bool raw = false) {
            string axis = string.Empty;
            if (trigger == Trigger.LeftTrigger) {
                axis = "TriggersL_" + (int)controlIndex;
            } else if (trigger == Trigger.RightTrigger) {
                axis = "TriggersR_" + (int)controlIndex;
            }
            // Returned as 0 when the axis read throws, the same fallback GetAxis uses.
            float axisValue = 0f;
            try {
                if (!raw) {
                    axisValue = Input.GetAxis(axis);
                } else {
                    axisValue = Input.GetAxisRaw(axis);
                }
            } catch (System.Exception e) {
                Debug.LogError(e);
                Debug.LogWarning("Input axes are not set correctly!");
            }

            return axisValue;
        }

        /// <summary>
        /// Turns a button and slot into a joystick KeyCode through a nested switch. The outer
        /// switch picks the joystick number and the inner switch picks the button number: A 0, B 1,
        /// X 2, Y 3, LeftShoulder 4, RightShoulder 5, Back 6, Start 7, LeftStick 8, RightStick 9.
        /// </summary>
        private static KeyCode GetKeycode(Button button, Index controlIndex) {
            switch (controlIndex) {
                case Index.One:
                    switch (button) {
                        case Button.A:
                            return KeyCode.Joystick1Button0;
                        case Button.B:
                            return KeyCode.Joystick1Button1;
                        case Button.X:
                            return KeyCode.Joystick1Button2;
                        case Button.Y:
                            return KeyCode.Joystick1Button3;
                        case Button.RightShoulder:
                            return KeyCode.Joystick1Button5;
                        case Button.LeftShoulder:
                            return KeyCode.Joystick1Button4;
                        case Button.Back:
                            return KeyCode.Joystick1Button6;
                        case Button.Start:
                            return KeyCode.Joystick1Button7;
                        case Button.LeftStick:
                            return KeyCode.Joystick1Button8;
                        case Button.RightStick:
                            return KeyCode.Joystick1Button9;
                    }
                    // Reached only when the button matches none of the ten enum names; it then
                    // falls through to KeyCode.None.
                    break;
                case Index.Two:
                    switch (button) {
                        case Button.A:
                            return KeyCode.Joystick2Button0;
                        case Button.B:
                            return KeyCode.Joystick2Button1;
                        case Button.X:
                            return KeyCode.Joystick2Button2;
                        case Button.Y:
                            return KeyCode.Joystick2Button3;
                        case Button.RightShoulder:
                            return KeyCode.Joystick2Button5;
                        case Button.LeftShoulder:
                            return KeyCode.Joystick2Button4;
                        case Button.Back:
                            return KeyCode.Joystick2Button6;
                        case Button.Start:
                            return KeyCode.Joystick2Button7;
                        case Button.LeftStick:
                            return KeyCode.Joystick2Button8;
                        case Button.RightStick:
                            return KeyCode.Joystick2Button9;
                    }
                    break;
                case Index.Three:
                    switch (button) {
                        case Button.A:
                            return KeyCode.Joystick3Button0;
                        case Button.B:
                            return KeyCode.Joystick3Button1;
                        case Button.X:
                            return KeyCode.Joystick3Button2;
                        case Button.Y:
                            return KeyCode.Joystick3Button3;
                        case Button.RightShoulder:
                            return KeyCode.Joystick3Button5;
                        case Button.LeftShoulder:
                            return KeyCode.Joystick3Button4;
                        case Button.Back:
                            return KeyCode.Joystick3Button6;
                        case Button.Start:
                            return KeyCode.Joystick3Button7;
                        case Button.LeftStick:
                            return KeyCode.Joystick3Button8;
                        case Button.RightStick:
                            return KeyCode.Joystick3Button9;
                    }
                    break;
                case Index.Four:
                    switch (button) {
                        case Button.A:
                            return KeyCode.Joystick4Button0;
                        case Button.B:
                            return KeyCode.Joystick4Button1;
                        case Button.X:
                            return KeyCode.Joystick4Button2;
                        case Button.Y:
                            return KeyCode.Joystick4Button3;
                        case Button.RightShoulder:
                            return KeyCode.Joystick4Button5;
                        case Button.LeftShoulder:
                            return KeyCode.Joystick4Button4;
                        case Button.Back:
                            return KeyCode.Joystick4Button6;
                        case Button.Start:
                            return KeyCode.Joystick4Button7;
                        case Button.LeftStick:
                            return KeyCode.Joystick4Button8;
                        case Button.RightStick:
                            return KeyCode.Joystick4Button9;
                    }
                    break;
                // Uses JoystickButtonN codes with no joystick number, so a press on any connected
                // joystick counts.
                case Index.Any:
                    switch (button) {
                        case Button.A:
                            return KeyCode.JoystickButton0;
                        case Button.B:
                            return KeyCode.JoystickButton1;
                        case Button.X:
                            return KeyCode.JoystickButton2;
                        case Button.Y:
                            return KeyCode.JoystickButton3;
                        case Button.RightShoulder:
                            return KeyCode.JoystickButton5;
                        case Button.LeftShoulder:
                            return KeyCode.JoystickButton4;
                        case Button.Back:
                            return KeyCode.JoystickButton6;
                        case Button.Start:
                            return KeyCode.JoystickButton7;
                        case Button.LeftStick:
                            return KeyCode.JoystickButton8;
                        case Button.RightStick:
                            return KeyCode.JoystickButton9;
                    }
                    break;
            }
            // Fallback for values outside the enums, such as an integer cast to Index or Button.
            return KeyCode.None;
        }

        /// <summary>
        /// Builds a snapshot of one controller in one call, passing raw to every axis and trigger
        /// read. Buttons use GetButton, so they report held state rather than press edges. The
        /// D-pad direction flags come from the sign of the D-pad axes: an x of -1 sets Left, and an
        /// x of 0 leaves both Left and Right false.
        /// </summary>
        public static GamepadState GetState(Index controlIndex, bool raw = false) {
            GamepadState state = new GamepadState() {
                A = GetButton(Button.A, controlIndex),
                B = GetButton(Button.B, controlIndex),
                Y = GetButton(Button.Y, controlIndex),
                X = GetButton(Button.X, controlIndex),
                RightShoulder = GetButton(Button.RightShoulder, controlIndex),
                LeftShoulder = GetButton(Button.LeftShoulder, controlIndex),
                RightStick = GetButton(Button.RightStick, controlIndex),
                LeftStick = GetButton(Button.LeftStick, controlIndex),
                Start = GetButton(Button.Start, controlIndex),
                Back = GetButton(Button.Back, controlIndex),

                LeftStickAxis = GetAxis(Axis.LeftStick, controlIndex, raw),
                RightStickAxis = GetAxis(Axis.RightStick, controlIndex, raw),
                DPadAxis = GetAxis(Axis.Dpad, controlIndex, raw),
                Left = GetAxis(Axis.Dpad, controlIndex, raw).x < 0f,
                Right = GetAxis(Axis.Dpad, controlIndex, raw).x > 0f,
                Up = GetAxis(Axis.Dpad, controlIndex, raw).y > 0f,
                Down = GetAxis(Axis.Dpad, controlIndex, raw).y < 0f,

                LeftTrigger = GetTrigger(Trigger.LeftTrigger, controlIndex, raw),
                RightTrigger = GetTrigger(Trigger.RightTrigger, controlIndex, raw)
            };

            return state;
        }

    }
}
