/*
 * Drives the two demo scenes through Program.Run frame commands and checks the transform readouts
 * at set frame counts after one opening frame.
 */
using UnityEngine;
using Xunit;

public class DemoTests
{
    [Fact]
    public void BasicsMovesBothCubesThereAndBackForever()
    {
        Basics basics = SceneBuilder.Basics();
        Program.Run("wait 1");

        // The waits add up, so checks fall 61, 121 and 691 frames in; the last shows the cubes
        // still swinging long after their first pass.
        foreach (var (frames, a, b) in new[] { (60, "(-4.00, 2.00, 0.00)", "(0.00, 2.00, 0.00)"), (60, "(-2.00, 0.00, 0.00)", "(2.00, 0.00, 0.00)"),
            (570, "(-3.00, 1.00, 0.00)", "(1.00, 1.00, 0.00)") })
        {
            Program.Run("wait " + frames);
            Assert.Equal((a, b), (basics.cubeA.position.ToString(), basics.cubeB.position.ToString()));
        }
    }

    [Fact]
    public void SequencesPlaysItsStepsFourTimesBackAndForth()
    {
        Sequences sequences = SceneBuilder.Sequences();
        Transform target = sequences.target;
        Program.Run("wait 1");

        // The waits add up, so checks fall 61, 121, 241, 481 and 601 frames in; from the third
        // check on, the target sits back at the origin, unturned and at unit scale.
        foreach (var (frames, shown) in new[] { (60, "(2.00, 2.00, 0.00) (0.00, 135.00, 0.00) (1.00, 1.00, 1.00)"),
            (60, "(4.00, 2.00, 0.00) (0.00, 135.00, 0.00) (1.00, 0.20, 1.00)"), (120, "(0.00, 0.00, 0.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)"),
            (240, "(0.00, 0.00, 0.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)"), (120, "(0.00, 0.00, 0.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)") })
        {
            Program.Run("wait " + frames);
            Assert.Equal(shown, target.position + " " + target.eulerAngles + " " + target.localScale);
        }
    }
}
