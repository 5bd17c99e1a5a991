/*
 * Plays the game scene through the same text commands that Program.Run takes, then reads the
 * results straight from the scene's objects. Start seeds the random source, builds the scene and
 * runs one frame; the other helpers need the GameScene it returns. Lookups find a machine by its
 * interaction type, a child by name, or a machine's state and value. WalkTo steers the player with
 * the stick along one axis at a time, one frame per step, and then stops it.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game scene as a player would, through the example's commands.
/// </summary>
public static class Play
{
    public static GameScene Start(int seed = 4)
    {
        // Seeding before the scene is built makes any random draws during building and play repeat
        // for the same seed.
        UnityEngine.Random.InitState(seed);
        GameScene scene = SceneBuilder.Game();
        // One frame runs the pending Start messages before a test reads the scene.
        Program.Run("wait 1");
        return scene;
    }

    public static Machine Machine(GameScene scene, Interactions.Type type)
    {
        // First throws if no machine has an interaction of this type.
        return scene.machines.First(m => m.Interactable.m_Interactions.m_Type == type);
    }

    public static Transform Child(Component parent, string name)
    {
        // Gives null when no direct child has that name.
        return parent.transform.children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public static Interactions.State State(Machine machine)
    {
        return machine.Interactable.m_Interactions.m_State;
    }

    public static float Value(Machine machine)
    {
        return machine.Interactable.m_Interactions.m_CurrentValue;
    }

    /// <summary>
    /// The names of what the player carries.
    /// </summary>
    public static string Carried(GameScene scene)
    {
        return string.Join(",", Child(scene.player, "Orb Parent").children.Select(c => c.gameObject.name));
    }

    /// <summary>
    /// Into the machine's control area, by way of the row the player starts on.
    /// </summary>
    public static void WalkTo(GameScene scene, Machine machine)
    {
        WalkTo(scene, Child(machine, "Control Area").position);
    }

    public static void WalkTo(GameScene scene, Vector3 target)
    {
        // Goes to y 0 first, then along x, then along y, so each leg is a straight line.
        Walk(scene, 1, 0f);
        Walk(scene, 0, target.x);
        Walk(scene, 1, target.y);
        Program.Run("stick 0 0");
        // Centring the stick stops the player; the two frames then pass without any stick input.
        Program.Run("wait 2");
    }

    static void Walk(GameScene scene, int axis, float to)
    {
        // Gives up without an error after 600 frames, which is 10 seconds at the fixed 1/60 s a
        // frame.
        for (int i = 0; i < 600; i++)
        {
            Vector3 p = scene.player.transform.position;
            float gap = to - (axis == 0 ? p.x : p.y);
            // Within 0.5 counts as arrived; otherwise the stick is pushed fully toward the target,
            // so a gap of -3.2 on x sends "stick -1 0".
            if (Math.Abs(gap) < 0.5f)
                return;
            Program.Run(axis == 0 ? "stick " + Math.Sign(gap) + " 0" : "stick 0 " + Math.Sign(gap));
            Program.Run("wait 1");
        }
    }
}
