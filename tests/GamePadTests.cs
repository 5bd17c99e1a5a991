using System;
using System.Collections.Generic;
using GamepadInput;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GamePadTests
{
    // Reads the gamepad in its Update, where the scripts read it.
    class Reader : MonoBehaviour
    {
        public Func<object> read;
        public List<object> seen = new List<object>();

        void Update()
        {
            seen.Add(read());
        }
    }

    [Fact]
    public void ButtonOnControllerTwoReadsDownThenHeldThenUp()
    {
        Host.Reset();
        var reader = new GameObject("Reader").AddComponent<Reader>();
        reader.read = () => (GamePad.GetButtonDown(GamePad.Button.B, GamePad.Index.Two), GamePad.GetButton(GamePad.Button.B, GamePad.Index.Two),
            GamePad.GetButtonUp(GamePad.Button.B, GamePad.Index.Two), GamePad.GetButton(GamePad.Button.B, GamePad.Index.Any));
        // One action runs per frame: a press, a hold and a release on controller two, then a press
        // on controller one that only Any sees.
        foreach (Action device in new Action[] {
            () => Input.Press(KeyCode.Joystick2Button1), () => { }, () => Input.Release(KeyCode.Joystick2Button1),
            () => Input.Press(KeyCode.Joystick1Button1) })
        {
            device();
            Host.RunFrame();
        }

        Assert.Equal(new object[] {
            (true, true, false, true),
            (false, true, false, true),
            (false, false, true, false),
            (false, false, false, true) }, reader.seen);
    }

    [Fact]
    public void AxesAndStateReadThatControllersNamedAxes()
    {
        Host.Reset();
        // Axes are named per controller with a _n suffix; the _1 axis checks that controller one
        // does not leak into controller three.
        Input.SetAxis("L_XAxis_3", 0.5f);
        Input.SetAxis("L_YAxis_3", -1f);
        Input.SetAxis("R_YAxis_3", 0.25f);
        Input.SetAxis("DPad_XAxis_3", -1f);
        Input.SetAxis("DPad_YAxis_3", 1f);
        Input.SetAxis("TriggersR_3", 0.75f);
        Input.SetAxis("L_XAxis_1", 1f);
        Input.Press(KeyCode.Joystick3Button3);
        Host.RunFrame();

        Assert.Equal(new Vector2(0.5f, -1f), GamePad.GetAxis(GamePad.Axis.LeftStick, GamePad.Index.Three));
        // Axes and triggers that were never set read 0.
        Assert.Equal(new Vector2(0f, 0.25f), GamePad.GetAxis(GamePad.Axis.RightStick, GamePad.Index.Three, true));
        Assert.Equal(0.75f, GamePad.GetTrigger(GamePad.Trigger.RightTrigger, GamePad.Index.Three, true));
        Assert.Equal(0f, GamePad.GetTrigger(GamePad.Trigger.LeftTrigger, GamePad.Index.Three));

        GamepadState state = GamePad.GetState(GamePad.Index.Three);
        // Button 3 reads as Y, and the DPad axes set Left and Up.
        Assert.Equal((true, false, true, false, true, false), (state.Y, state.A, state.Left, state.Right, state.Up, state.Down));
        Assert.Equal(new Vector2(-1f, 1f), state.DPadAxis);
        Assert.Equal(new Vector2(0.5f, -1f), state.LeftStickAxis);
        Assert.Equal(0.75f, state.RightTrigger);
    }
}
