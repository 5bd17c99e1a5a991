/*
 * Checks the game's rules on whole scenes: when a machine can be operated, how a carried orb
 * blocks other machines, how the energy charge and length turning behave at their edges, and the
 * round times that follow each completed round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class RuleTests
{
    [Fact]
    public void MachineIsOperatableOnlyWhileWaitingAndOperatedOnlyWhileActive()
    {
        GameScene scene = Play.Start();
        Machine height = Play.Machine(scene, Interactions.Type.Height);
        Machine none = Play.Machine(scene, Interactions.Type.None);

        // Every state is tried on a working machine and an idle one; the idle one never counts as
        // operatable or operating.
        foreach (Interactions.State state in Enum.GetValues<Interactions.State>())
        {
            height.Interactable.m_Interactions.SetState(state);
            none.Interactable.m_Interactions.SetState(state);
            Assert.Equal((state == Interactions.State.Waiting, state == Interactions.State.Active, false, false),
                (height.IsOperatable(), height.IsCurrentlyOperating(), none.IsOperatable(), none.IsCurrentlyOperating()));
        }
    }

    [Fact]
    public void CarriedOrbBlocksOtherMachinesUntilANewRoundTakesItAway()
    {
        GameScene scene = Play.Start();
        Machine height = Play.Machine(scene, Interactions.Type.Height);
        Machine phase = Play.Machine(scene, Interactions.Type.Phase);
        Play.WalkTo(scene, height);
        Program.Run("x");
        Program.Run("x");

        Play.WalkTo(scene, phase);
        // With height's orb carried, x and a at phase leave it Waiting and the player Walking.
        Program.Run("x");
        Program.Run("a");
        Assert.Equal((Interactions.State.Waiting, PlayerState.Walking), (Play.State(phase), scene.player.State));
        Assert.Equal("Height Orb(Clone)", Play.Carried(scene));

        // The round's 2700 frames run out and the new round takes the orb away, so dropping at the
        // launcher no longer completes height.
        Program.Run("wait 2700");
        Assert.Equal("", Play.Carried(scene));
        Play.WalkTo(scene, scene.launcher.transform.position);
        Program.Run("a");
        Assert.False(scene.levelManager.CurrentLevel.IsHeightCompleted);
    }

    [Fact]
    public void EnergyChargeIgnoresLaterPressesOfAAndX()
    {
        GameScene scene = Play.Start();
        Machine energy = Play.Machine(scene, Interactions.Type.Energy);
        Play.WalkTo(scene, energy);

        Program.Run("x");
        Assert.Equal(Interactions.State.Active, Play.State(energy));
        Program.Run("x");
        // Once charging, the value fills over four seconds, and the later presses of a and x
        // change neither the state nor the speed, so about 120 frames in it reads 0.5.
        Program.Run("a");
        Program.Run("wait 60");
        Program.Run("a");
        Program.Run("x");
        Program.Run("wait 58");
        Assert.Equal((Interactions.State.Waiting, 0.5f), (Play.State(energy), (float)Math.Round(Play.Value(energy), 3)));
    }

    [Fact]
    public void LengthIgnoresPartialTiltsAndStaysWithinZeroAndOne()
    {
        GameScene scene = Play.Start();
        Machine length = Play.Machine(scene, Interactions.Type.Length);
        Play.WalkTo(scene, length);
        Program.Run("x");

        var seen = new List<float>();
        // Left sets the start, and 30 frames turned to up add 0.3. Partial tilts to 0.7,0.7 and
        // 0,0.9 change nothing. Right for 100 frames would add 1.0 but stops at 1, and back to up
        // for 120 frames takes it down to 0.
        foreach (var (stick, frames) in new[] { ("-1 0", 1), ("0 1", 30), ("0.7 0.7", 10), ("0 0.9", 10), ("1 0", 100), ("0 1", 120) })
        {
            Program.Run("stick " + stick);
            Program.Run("wait " + frames);
            seen.Add((float)Math.Round(Play.Value(length), 3));
        }
        Assert.Equal(new[] { 0f, 0.3f, 0.3f, 0.3f, 1f, 0f }, seen);
    }

    [Fact]
    public void EachCompletedRoundGetsTheNextRoundTime()
    {
        GameScene scene = Play.Start();
        var durations = new List<float>();
        for (int round = 0; round < 11; round++)
        {
            Level level = scene.levelManager.CurrentLevel;
            durations.Add(level.duration);
            scene.levelManager.DropOrb(Interactions.Type.Height);
            scene.levelManager.DropOrb(Interactions.Type.Length);
            scene.levelManager.DropOrb(Interactions.Type.Phase);
            // Every energy orb but the last leaves the round open; the last one completes it.
            for (int i = 1; i < level.EnergyCount; i++)
                scene.levelManager.DropOrb(Interactions.Type.Energy);
            Assert.Same(level, scene.levelManager.CurrentLevel);
            scene.levelManager.DropOrb(Interactions.Type.Energy);
        }
        // Round times step down by 5 seconds to 20, then hold each value for two rounds.
        Assert.Equal(new[] { 45f, 40f, 35f, 30f, 25f, 20f, 20f, 15f, 15f, 10f, 10f }, durations);
    }
}
