// The host's part: builds the scenes as Unity would load them. Each scene is built under an inactive
// root, its serialized fields set as the scene file would hold them, then the root is activated.
using System.Collections.Generic;
using System.Reflection;
using GamepadInput;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the game scene holds, for whoever drives it.
/// </summary>
public class GameScene
{
    public LevelManager levelManager;
    public List<Machine> machines = new List<Machine>();
    public PlayerController player;
    public LauncherMachine launcher;
    public OrbsController orbs;
    public WaveAnimController waves;
    public LineController lines;
    public ScreenShake screenShake;
}

public static class SceneBuilder
{
    /// <summary>
    /// The parent of everything a builder makes. Nothing made under it is active in the hierarchy
    /// until the builder's final root.SetActive(true).
    /// </summary>
    static GameObject root;
    /// <summary>
    /// Holder for the templates: orbs, orb slot and gauges. It is never activated here, so those
    /// objects stay out of the running scene. Begin makes a new one for each scene.
    /// </summary>
    static GameObject prefabs;

    /// <summary>
    /// Six machines in a row above the player, their control areas just below them, the launcher
    /// under the player.
    /// </summary>
    public static GameScene Game()
    {
        // Begin resets the host first, so objects from a scene built earlier are forgotten before
        // this one is made.
        Begin();
        var scene = new GameScene();
        scene.levelManager = Make("Level Manager", root, 0, 0).AddComponent<LevelManager>();

        GameObject machineRow = Make("Machines", root, 0, 4);
        // x = -7.5 + 3i puts the six machines at -7.5, -4.5, -1.5, 1.5, 4.5 and 7.5: centred on 0
        // and 3 apart, at y 4 under the root.
        for (int i = 0; i < 6; i++)
            scene.machines.Add(BuildMachine(Make("Machine " + (i + 1), machineRow, -7.5f + 3 * i, 0), scene.levelManager));

        GameObject launcher = Make("Launcher", root, 0, -4);
        Draw(launcher, "launcher", Color.white);
        scene.launcher = launcher.AddComponent<LauncherMachine>();
        // A 2 by 2 trigger, since Area defaults isTrigger to true.
        Area(launcher, 2);

        GameObject player = Make("Player", root, 0, 0);
        // The only Rigidbody2D the game scene gets, so the player is the one body Host moves by
        // velocity and tests against the trigger areas.
        player.AddComponent<Rigidbody2D>();
        // The player's own 1 by 1 box is solid, not a trigger, so it is tested as the body and
        // never reported as a trigger.
        Area(player, 1, false);
        var playerInput = player.AddComponent<PlayerInput>();
        Set(playerInput, "playerIndex", GamePad.Index.One);
        scene.player = player.AddComponent<PlayerController>();
        GameObject visual = Make("Visual", player, 0, 0);
        // Private serialized fields are filled by name through Set. Public ones, such as
        // spriteRenderers below, are assigned directly.
        Set(scene.player, "levelManager", scene.levelManager);
        Set(scene.player, "playerInput", playerInput);
        Set(scene.player, "animator", player.AddComponent<Animator>());
        Set(scene.player, "speed", 5f);
        Set(scene.player, "orbParent", Make("Orb Parent", player, 0, 1).transform);
        // Draw returns the SpriteRenderer, so .gameObject hands over the orb object itself. Every
        // orb template sits under the inactive prefabs holder.
        Set(scene.player, "energyOrbPrefab", Draw(Make("Energy Orb", prefabs, 0, 0), "orb", new Color(.8f, .8f, .8f)).gameObject);
        Set(scene.player, "heightOrbPrefab", Draw(Make("Height Orb", prefabs, 0, 0), "orb", Color.blue).gameObject);
        Set(scene.player, "lengthOrbPrefab", Draw(Make("Length Orb", prefabs, 0, 0), "orb", Color.green).gameObject);
        Set(scene.player, "phaseOrbPrefab", Draw(Make("Phase Orb", prefabs, 0, 0), "orb", new Color(.76f, 0, 1)).gameObject);
        scene.player.spriteRenderers = new List<SpriteRenderer> { Draw(visual, "player", Color.white) };
        Set(scene.player, "visualParent", visual.transform);

        scene.lines = Make("Lines", root, 0, 0).AddComponent<LineController>();
        scene.lines.m_LevelManager = scene.levelManager;

        GameObject slot = Make("Orb Slot", prefabs, 0, 0);
        var orbUI = slot.AddComponent<OrbUI>();
        orbUI.m_FrameSprite = Draw(Make("Frame", slot, 0, 0), "orb frame", Color.white);
        // The fill starts inactive; it is the only object built with active set to false.
        orbUI.m_FillSprite = Draw(Make("Fill", slot, 0, 0, false), "orb", Color.white);
        scene.orbs = Make("Orbs", root, 0, 6).AddComponent<OrbsController>();
        scene.orbs.m_OrbPrefab = slot;
        scene.orbs.m_LevelManager = scene.levelManager;
        // The slot list starts empty and holds no slot objects yet.
        scene.orbs.orbs = new List<GameObject>();

        GameObject waves = Make("Waves", root, 0, -7);
        scene.waves = waves.AddComponent<WaveAnimController>();
        // Wave 2 sits one unit below wave 1, and both sit 7 units below the root.
        scene.waves.m_Waves = new List<Transform> { Draw(Make("Wave 1", waves, 0, 0), "wave", Color.white).transform, Draw(Make("Wave 2", waves, 0, -1), "wave", Color.white).transform };
        // The waves grow from nothing over the round.
        scene.waves.m_Waves.ForEach(w => w.localScale = new Vector3(0, 1, 1));

        scene.screenShake = Make("Main Camera", root, 0, 0).AddComponent<ScreenShake>();
        // The camera stands 10 units back on z. ScreenShake takes whatever localPosition it has
        // when a shake starts as its rest position.
        scene.screenShake.transform.localPosition = new Vector3(0, 0, -10);

        // Each gauge is its own template under prefabs, built by Gauge.
        Set(scene.levelManager, "energyOperatorUIPrefab", Gauge("Energy Gauge"));
        Set(scene.levelManager, "heightOperatorUIPrefab", Gauge("Height Gauge"));
        Set(scene.levelManager, "lengthOperatorUIPrefab", Gauge("Length Gauge"));
        Set(scene.levelManager, "phaseOperatorUIPrefab", Gauge("Phase Gauge"));
        // The level manager gets the same list object as scene.machines, not a copy, so both see
        // the same six machines.
        Set(scene.levelManager, "machines", scene.machines);
        Set(scene.levelManager, "waveAnimController", scene.waves);
        Set(scene.levelManager, "screenShake", scene.screenShake);
        // Activation is the last step. The caller gets a scene whose behaviours are enabled, but
        // their Start still waits for the first Host.RunFrame.
        root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Two cubes that Basics moves back and forth.
    /// </summary>
    public static Basics Basics()
    {
        Begin();
        var basics = Make("Basics", root, 0, 0).AddComponent<Basics>();
        // Both cubes hang directly under the root, not under the Basics object: 4 units apart, at
        // x -2 and 2.
        basics.cubeA = Draw(Make("Cube A", root, -2, 0), "cube", Color.white).transform;
        basics.cubeB = Draw(Make("Cube B", root, 2, 0), "cube", Color.white).transform;
        root.SetActive(true);
        return basics;
    }

    /// <summary>
    /// A target that Sequences moves, turns and scales.
    /// </summary>
    public static Sequences Sequences()
    {
        Begin();
        var sequences = Make("Sequences", root, 0, 0).AddComponent<Sequences>();
        // The target sits at the root's origin, with Sequences on a sibling object.
        sequences.target = Draw(Make("Target", root, 0, 0), "cube", Color.white).transform;
        root.SetActive(true);
        return sequences;
    }

    static void Begin()
    {
        // Host.Reset marks every existing object destroyed and empties the host's lists. The
        // holders from an earlier call therefore no longer take part.
        Host.Reset();
        root = new GameObject("Scene");
        root.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
    }

    static Machine BuildMachine(GameObject go, LevelManager levelManager)
    {
        var interactable = go.AddComponent<Interactable>();
        // A fresh, empty Interactions for each machine.
        interactable.m_Interactions = new Interactions();
        var machine = go.AddComponent<Machine>();
        Set(machine, "levelManager", levelManager);
        Set(machine, "interactable", interactable);
        // The machine's own sprite goes on the machine object itself.
        Set(machine, "spriteRenderer", Draw(go, "machine", Color.white));
        // The two height buttons share one spot 1.2 above the machine, one with the plain sprite
        // and one with the pressed sprite. The energy pair below does the same.
        Set(machine, "heightButtonGO1", Draw(Make("Height Button 1", go, 0, 1.2f), "A button", Color.white).gameObject);
        Set(machine, "heightButtonGO2", Draw(Make("Height Button 2", go, 0, 1.2f), "A button pressed", Color.white).gameObject);
        Set(machine, "energyButtonGO1", Draw(Make("Energy Button 1", go, 0, 1.2f), "A button", Color.white).gameObject);
        Set(machine, "energyButtonGO2", Draw(Make("Energy Button 2", go, 0, 1.2f), "A button pressed", Color.white).gameObject);
        // These sprites are made without renderers; only the machine holds them.
        Set(machine, "inactiveMachineSprites", new List<Sprite> { new Sprite("inactive machine 1"), new Sprite("inactive machine 2") });
        Set(machine, "energyMachineSprite", new Sprite("energy machine"));
        Set(machine, "heightMachineSprite", new Sprite("height machine"));
        Set(machine, "lengthMachineSprite", new Sprite("length machine"));
        Set(machine, "phaseMachineSprite", new Sprite("phase machine"));

        // The control area is 1.5 below its machine, at world height 2.5 relative to the root. It
        // gets a 2 by 2 trigger that points back to the machine.
        GameObject area = Make("Control Area", go, 0, -1.5f);
        Set(area.AddComponent<MachineControlArea>(), "machine", machine);
        Area(area, 2);
        return machine;
    }

    // Its Interactable is left empty, so the gauge finds the machine it is placed under.
    static GameObject Gauge(string name)
    {
        // Made under prefabs, so each gauge stays an inactive template.
        GameObject gauge = Make(name, prefabs, 0, 0);
        var ui = gauge.AddComponent<InteractableUI>();
        GameObject container = Make("Container", gauge, 0, 0);
        Draw(container, "gauge", Color.white);
        // The container carries the gauge sprite; the moving part is an Image inside it.
        Set(ui, "m_Container", container);
        Set(ui, "m_MovingPart", Make("Moving Part", container, 0, 0).AddComponent<Image>());
        return gauge;
    }

    static GameObject Make(string name, GameObject parent, float x, float y, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so (x, y) is taken relative to the parent, not
        // the world.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Only the orb slot's fill passes false; everything else is made active, though it shows
        // only once its holder is active.
        go.SetActive(active);
        return go;
    }

    // A blank placeholder sprite of the name given.
    static SpriteRenderer Draw(GameObject go, string sprite, Color color)
    {
        // The renderer is returned so callers can take its transform or gameObject in one
        // expression.
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite);
        renderer.color = color;
        return renderer;
    }

    static void Area(GameObject go, float size, bool isTrigger = true)
    {
        var collider = go.AddComponent<BoxCollider2D>();
        // Square boxes only, size by size.
        collider.size = new Vector2(size, size);
        collider.isTrigger = isTrigger;
    }

    // As Unity's serializer fills a private [SerializeField] field.
    static void Set(object target, string field, object value)
    {
        // If no field of that name is declared on the target's type, GetField returns null and the
        // SetValue call throws a NullReferenceException. Private fields declared on a base class
        // are not found this way.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
