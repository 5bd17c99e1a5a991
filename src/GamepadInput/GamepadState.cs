/*
 * Plain container that GamePad.GetState fills with ten buttons, four D-pad direction flags, two
 * trigger values and three axis vectors; it has public fields and no logic.
 */
using UnityEngine;

namespace GamepadInput {
    public class GamepadState {
        #region Inputs

        //Buttons
        public bool A;
        public bool B;
        public bool X;
        public bool Y;
        public bool Start;
        public bool Back;
        /// <summary>
        /// Set from the sign of DPadAxis, not from a button read.
        /// </summary>
        public bool Left;
        public bool Right;
        public bool Up;
        public bool Down;
        public bool LeftStick;
        public bool RightStick;
        public bool RightShoulder;
        public bool LeftShoulder;

        //Axes
        public float LeftTrigger;
        public float RightTrigger;
        public Vector2 LeftStickAxis = Vector2.zero;
        public Vector2 RightStickAxis = Vector2.zero;
        public Vector2 DPadAxis = Vector2.zero;

        #endregion
    }
}
