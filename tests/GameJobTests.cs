/*
 * Plays the game through Program.Run command lines (stick, wait, key and button presses) after
 * Play.Start builds a scene, then checks machines, gauges, orbs, the player and the round clock.
 * Play helpers walk the player to a machine or spot and read a machine's state or value or the
 * carried orb's name. Expected values treat each frame as a sixtieth of a second, so a 45-second
 * round is 2700 frames and a four-second charge is 240.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameJobTests
{
    [Fact]
    public void RoundStartHandsOutMachinesGaugesOrbSlotsAndTarget()
    {
        GameScene scene = Play.Start();
        Level level = scene.levelManager.CurrentLevel;

        var types = scene.machines.Select(m => m.Interactable.m_Interactions.m_Type).ToList();
        // Six machines in all: one each for height, length and phase, EnergyCount energy ones, and
        // the rest idle, so EnergyCount can be at most 3.
        Assert.Equal(new[] { 1, 1, 1, level.EnergyCount, 3 - level.EnergyCount },
            new[] { Interactions.Type.Height, Interactions.Type.Length, Interactions.Type.Phase, Interactions.Type.Energy, Interactions.Type.None }
                .Select(t => types.Count(x => x == t)));
        foreach (Machine machine in scene.machines)
        {
            bool working = machine.Interactable.m_Interactions.m_Type != Interactions.Type.None;
            // Each working machine has exactly one gauge child and a sprite not named inactive; an
            // idle one has no gauge and shows an inactive sprite.
            Assert.Equal(working ? 1 : 0, machine.transform.children.Count(c => c.GetComponent<InteractableUI>() != null));
            Assert.Equal(!working, machine.GetComponent<SpriteRenderer>().sprite.name.StartsWith("inactive"));
        }

        var energy = new Color(.8f, .8f, .8f);
        // Slots take three fixed colours for height, length and phase, then one grey per energy
        // orb, so EnergyCount 2 gives five slots.
        Assert.Equal(new[] { Color.blue, Color.green, new Color(.76f, 0, 1), energy, energy, energy }.Take(3 + level.EnergyCount),
            scene.orbs.orbs.Select(o => o.GetComponent<OrbUI>().m_FrameSprite.color));

        LineRenderer target = Play.Child(scene.lines, "Target Line").GetComponent<LineRenderer>();
        // The target line's third point sits at x = 1 + 10 × Length and y = 1 + 5 × Height × sin(2
        // + time + Phase); for example, Length 0.4 gives x = 5.
        Assert.Equal(new Vector3(1 + 2 * level.Length * 5, Mathf.Sin(2 + Time.time + level.Phase) * level.Height * 5 + 1, 0), target.GetPosition(2));
    }

    [Fact]
    public void WalkingFollowsTheStickUntilOperating()
    {
        GameScene scene = Play.Start();
        Animator animator = scene.player.GetComponent<Animator>();
        Transform visual = Play.Child(scene.player, "Visual");

        Program.Run("stick -1 0");
        Program.Run("wait 31");
        // The expected -2.5 is 5 units per second over 30 sixtieths, so one of the 31 frames adds
        // no movement.
        Assert.Equal(-5f * 30 / 60, scene.player.transform.position.x, 3);
        // Facing shows in the sign of the Visual child's x scale, and the Animator keeps the last
        // trigger it was given.
        Assert.Equal((-1f, "Walk"), (visual.localScale.x, animator.lastTrigger));
        Program.Run("stick 1 0");
        Program.Run("wait 1");
        Assert.Equal((1f, "Walk"), (visual.localScale.x, animator.lastTrigger));
        Program.Run("stick 0 0");
        Program.Run("wait 1");
        Assert.Equal("Idle", animator.lastTrigger);

        Machine phase = Play.Machine(scene, Interactions.Type.Phase);
        Play.WalkTo(scene, phase);
        // While the player operates the phase machine, the stick turns the gauge instead of moving
        // the player, and left sets the phase to 1.
        Program.Run("x");
        Vector3 standing = scene.player.transform.position;
        Program.Run("stick -1 0");
        Program.Run("wait 10");
        Assert.Equal(PlayerState.Operating, scene.player.State);
        Assert.Equal(standing, scene.player.transform.position);
        Assert.Equal(1f, Play.Value(phase));
    }

    [Fact]
    public void LeavingOneOfTwoOverlappingMachineAreasLetsGoOfThatMachineAlone()
    {
        GameScene scene = Play.Start();
        Machine height = Play.Machine(scene, Interactions.Type.Height);
        Machine phase = Play.Machine(scene, Interactions.Type.Phase);
        Vector3 heightArea = Play.Child(height, "Control Area").position;
        // Phase's area is moved 1.5 above height's, so the two overlap and a short walk up leaves
        // height's area while staying in phase's.
        Play.Child(phase, "Control Area").position = heightArea + new Vector3(0, 1.5f, 0);

        Play.WalkTo(scene, heightArea);
        Program.Run("stick 0 1");
        Program.Run("wait 30");
        Program.Run("stick 0 0");
        // Thirty frames up end inside phase's area only, so x reaching phase shows that height is
        // no longer the machine in reach.
        Program.Run("x");
        Assert.Equal(Interactions.State.Active, Play.State(phase));
        Program.Run("x");

        // Back in height's area, two x presses start height and collect its orb, so leaving its
        // area did not leave it stuck.
        Play.WalkTo(scene, heightArea);
        Program.Run("x");
        Program.Run("x");
        Assert.Equal("Height Orb(Clone)", Play.Carried(scene));
    }

    [Fact]
    public void HeightMachineRisesWithTapsAndHandsOverItsOrb()
    {
        GameScene scene = Play.Start();
        Machine height = Play.Machine(scene, Interactions.Type.Height);
        Play.WalkTo(scene, height);

        Program.Run("x");
        Assert.Equal((Interactions.State.Active, PlayerState.Operating), (Play.State(height), scene.player.State));
        // The gauge is the machine's only child with an InteractableUI, and its Container shows
        // while the machine is operated.
        Transform gauge = height.transform.children.Single(c => c.GetComponent<InteractableUI>() != null);
        Assert.True(Play.Child(gauge.GetComponent<InteractableUI>(), "Container").gameObject.activeSelf);

        float start = Play.Value(height);
        for (int i = 0; i < 4; i++)
            Program.Run("a");
        // Each tap adds 0.05, and each of the four frames the taps run drains 0.2 per second, so
        // four taps net 0.2 − 0.0133 ≈ 0.1867.
        Assert.Equal(start + 4 * 0.05f - 4 * 0.2f / 60, Play.Value(height), 4);
        // The level reads the value at once; the lines pick it up only on the next frame.
        Assert.Equal(Play.Value(height), scene.levelManager.CurrentLevel.enteredHeight);
        Program.Run("wait 1");
        Assert.Equal(Play.Value(height), scene.lines.m_HieghtMultiplier);

        Program.Run("x");
        Assert.Equal((Interactions.State.Collected, PlayerState.Walking), (Play.State(height), scene.player.State));
        Assert.Equal("Height Orb(Clone)", Play.Carried(scene));
        // Collecting takes the gauge out of the machine's children.
        Assert.DoesNotContain(gauge, height.transform.children);
    }

    [Fact]
    public void LengthMachineFollowsTheTurnOfTheStick()
    {
        GameScene scene = Play.Start();
        Machine length = Play.Machine(scene, Interactions.Type.Length);
        Play.WalkTo(scene, length);

        Program.Run("x");
        // One frame pointing left sets where the turn starts; a quarter turn to up then adds 0.01
        // each frame it is held, 0.1 after 10 frames.
        Program.Run("stick -1 0");
        Program.Run("wait 1");
        Program.Run("stick 0 1");
        Program.Run("wait 10");
        Assert.Equal(0.1f, Play.Value(length), 4);
        Program.Run("stick -1 0");
        // Turning back to left takes 0.01 off each frame: 0.1 − 4 × 0.01 = 0.06.
        Program.Run("wait 4");
        Assert.Equal(0.06f, Play.Value(length), 4);
        Assert.Equal(Play.Value(length), scene.levelManager.CurrentLevel.enteredLength);

        Program.Run("stick 0 0");
        // For length, x stops without collecting and the machine goes back to Waiting; a second x
        // restarts it and a collects the orb.
        Program.Run("x");
        Assert.Equal((Interactions.State.Waiting, PlayerState.Walking), (Play.State(length), scene.player.State));
        Program.Run("x");
        Program.Run("a");
        Assert.Equal(Interactions.State.Collected, Play.State(length));
        Assert.Equal("Length Orb(Clone)", Play.Carried(scene));
    }

    [Fact]
    public void PhaseMachineTakesTheStickDirection()
    {
        GameScene scene = Play.Start();
        Machine phase = Play.Machine(scene, Interactions.Type.Phase);
        Play.WalkTo(scene, phase);

        Program.Run("x");
        // Select is lazy, so the stick commands run only when ToArray enumerates it, in order,
        // inside the assertion.
        var seen = new[] { "1 0", "0 1", "0 -1", "-1 0" }.Select(direction =>
        {
            Program.Run("stick " + direction);
            Program.Run("wait 1");
            return Play.Value(phase);
        });
        // Up and down both give 0.5, so the value tracks only how far the stick is turned from
        // right: 0 at right, 1 at left.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f, 1f }, seen.ToArray());
        Program.Run("stick 0 0");
        // Centring the stick keeps the last value, so a collects with the phase at 1.
        Program.Run("wait 1");
        Program.Run("a");
        Assert.Equal((Interactions.State.Collected, 1f), (Play.State(phase), scene.levelManager.CurrentLevel.enteredPhase));
        Assert.Equal("Phase Orb(Clone)", Play.Carried(scene));
    }

    [Fact]
    public void EnergyMachineChargesForFourSeconds()
    {
        GameScene scene = Play.Start();
        Machine energy = Play.Machine(scene, Interactions.Type.Energy);
        Play.WalkTo(scene, energy);

        Program.Run("a");
        // Pressing a alone starts the charge, and the 240 frames of charge end between this check
        // and the one 10 frames later.
        Program.Run("wait 234");
        Assert.Equal(Interactions.State.Waiting, Play.State(energy));
        Program.Run("wait 10");
        Assert.Equal(Interactions.State.Collected, Play.State(energy));
        Assert.Equal("Energy Orb(Clone)", Play.Carried(scene));
    }

    [Fact]
    public void DeliveredOrbsFillTheirSlotsAndTheLastStartsAShorterRound()
    {
        GameScene scene = Play.Start();
        Machine height = Play.Machine(scene, Interactions.Type.Height);
        Play.WalkTo(scene, height);
        Program.Run("x");
        Program.Run("x");
        Play.WalkTo(scene, scene.launcher.transform.position);

        // Pressing a at the launcher hands in the carried orb: its slot fills in the orb's colour
        // and height counts as done.
        Program.Run("a");
        Assert.Equal("", Play.Carried(scene));
        SpriteRenderer fill = scene.orbs.orbs[0].GetComponent<OrbUI>().m_FillSprite;
        Assert.Equal((true, true, Color.blue), (fill.gameObject.activeInHierarchy, fill.enabled, fill.color));
        Assert.True(scene.levelManager.CurrentLevel.IsHeightCompleted);

        Level first = scene.levelManager.CurrentLevel;
        // The rest of the round's orbs are dropped straight through LevelManager; the last one
        // completes the round, and the next round gets 40 seconds.
        scene.levelManager.DropOrb(Interactions.Type.Length);
        scene.levelManager.DropOrb(Interactions.Type.Phase);
        for (int i = 0; i < first.EnergyCount; i++)
            scene.levelManager.DropOrb(Interactions.Type.Energy);
        Assert.NotSame(first, scene.levelManager.CurrentLevel);
        Assert.Equal(40f, scene.levelManager.CurrentLevel.duration);
    }

    [Fact]
    public void RunningOutOfTimeStartsANewRoundAndShakesTheCamera()
    {
        GameScene scene = Play.Start();
        Level first = scene.levelManager.CurrentLevel;
        Vector3 rest = scene.screenShake.transform.position;

        // The 45-second round is 2700 frames, so it is still the same round after 2691 frames and
        // a new one by 2711, with the camera shaken off its rest.
        Program.Run("wait 2690");
        Assert.Same(first, scene.levelManager.CurrentLevel);
        Program.Run("wait 20");
        Assert.NotSame(first, scene.levelManager.CurrentLevel);
        Assert.NotEqual(rest, scene.screenShake.transform.position);
        Program.Run("wait 120");
        // The shake settles back to the rest position within 120 frames.
        Assert.Equal(rest, scene.screenShake.transform.position);

        Play.WalkTo(scene, Play.Machine(scene, Interactions.Type.Height));
        Program.Run("x");
        // The new round lasts 40 seconds, or 2400 frames, and more than that has passed since it
        // began, so its end has released the player from the machine.
        Program.Run("wait 2400");
        Assert.Equal(PlayerState.Walking, scene.player.State);
    }

    [Fact]
    public void WavesGrowWithTheRoundAndKeyboardASetsARandomScale()
    {
        GameScene scene = Play.Start();
        Transform wave = scene.waves.m_Waves[0];

        Program.Run("key a");
        Program.Run("wait 3");
        // Keyboard A puts the waves above the round's own scale, which grows by 2 over 45 seconds.
        Assert.True(wave.localScale.x > 2 * Time.time / 45, "keyboard A takes the waves past the round's scale");

        Program.Run("wait 600");
        // Ten seconds later the scale is back on the round's growth, allowed to trail it by up to
        // 1.5 seconds.
        Assert.InRange(wave.localScale.x, 2 * (Time.time - 1.5f) / 45, 2 * Time.time / 45);
    }
}
