/*
 * Moves the player and routes controller input to whichever machine or launcher area the player
 * stands in. PlayerState follows the target machine's state events. Active switches to Operating,
 * where the stick goes to the machine's Operatable and the body stops. Waiting or Collected switch
 * back to Walking, and Collected also spawns a carried orb. The A button at the launcher hands the
 * carried orb's type to LevelManager and destroys the orb.
 */
using System.Collections.Generic;
using UnityEngine;

public enum PlayerState { Walking,Operating }

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    [SerializeField] LevelManager levelManager;
    [SerializeField] PlayerInput playerInput;
    [SerializeField] Animator animator;

    [SerializeField] float speed;

    [SerializeField] Transform orbParent;
    [SerializeField] GameObject energyOrbPrefab;
    [SerializeField] GameObject heightOrbPrefab;
    [SerializeField] GameObject lengthOrbPrefab;
    [SerializeField] GameObject phaseOrbPrefab;

    public List<SpriteRenderer> spriteRenderers;

    private Rigidbody2D rigidbody2D;
    PlayerState playerState;

    /// <summary>
    /// Machine whose control area the player last entered; input goes only to it.
    /// </summary>
    private Machine currentTargetMachine;
    private LauncherMachine launcherMachine;

    /// <summary>
    /// Carry state: while true, machine buttons are ignored and A at the launcher drops the orb.
    /// </summary>
    bool isCarryingOrb;
    Interactions.Type carryingOrbType;
    GameObject orb;

    [SerializeField] private Transform visualParent;

    public PlayerState State
    {
        get { return playerState; }
        set { playerState = value; }
    }

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        State = PlayerState.Walking;
    }

    private void Update()
    {
    }

    void OnEnable()
    {
        playerInput.OnLeftStickValueChanged += OnLeftStickValueChanged;
        playerInput.OnAButtonDown += OnAButtonDown;
        playerInput.OnXButtonDown += OnXButtonDown;

        levelManager.OnLevelAssigned += OnLevelAssigned;
    }

    void OnDisable()
    {
        playerInput.OnLeftStickValueChanged -= OnLeftStickValueChanged;
        playerInput.OnAButtonDown -= OnAButtonDown;
        playerInput.OnXButtonDown -= OnXButtonDown;

        levelManager.OnLevelAssigned -= OnLevelAssigned;
    }

    /// <summary>
    /// Subscribes to the machine's state events so the player's state follows it. Entering a second
    /// area retargets input but keeps the earlier subscription until that area is left.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        var machine = other.GetComponent<MachineControlArea>();
        if(machine != null)
        {
            currentTargetMachine = machine.Machine;
            currentTargetMachine.Interactable.OnStateChanged += OnMachineStateChanged;
        }

        var launcher = other.GetComponent<LauncherMachine>();
        if(launcher != null)
        {
            launcherMachine = launcher;
        }
    }

    /// <summary>
    /// Unsubscribes from the machine whose area is left, and clears currentTargetMachine if it is that
    /// machine.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        var machine = other.GetComponent<MachineControlArea>();
        if (machine != null)
        {
            machine.Machine.Interactable.OnStateChanged -= OnMachineStateChanged;
            if (currentTargetMachine == machine.Machine)
                currentTargetMachine = null;
        }

        var launcher = other.GetComponent<LauncherMachine>();
        if (launcher != null)
        {
            launcherMachine = null;
        }
    }

    #region Events
    void OnLeftStickValueChanged(Vector2 value)
    {
        // Stick input reaches the machine only while Operating, and is not used for movement then.
        if(currentTargetMachine != null && currentTargetMachine.Operatable != null && State == PlayerState.Operating)
        {
            currentTargetMachine.Operatable.OnLeftStickValueChanged(value);
        }

        if (State != PlayerState.Walking)
        {
            TriggerAnimation("Operate");
            rigidbody2D.velocity = new Vector2(0, 0);
            return;
        }

        // Walking velocity is the raw stick vector times speed, so partial tilt gives slower
        // movement.
        rigidbody2D.velocity = value * speed;

        // The visual is mirrored on x to face the direction of travel; with no horizontal motion
        // the facing is kept and Idle plays.
        if (rigidbody2D.velocity.x > 0)
        {
            TriggerAnimation("Walk");
            visualParent.localScale = new Vector3(1, 1, 1);
        }
        else if (rigidbody2D.velocity.x < 0)
        {
            TriggerAnimation("Walk");
            visualParent.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            TriggerAnimation("Idle");
        }
    }

    void OnAButtonDown()
    {
        // Collecting raises OnMachineStateChanged within this call, which sets isCarryingOrb. A
        // press inside both a machine area and the launcher area can therefore collect and drop in
        // one go.
        if(currentTargetMachine != null && !isCarryingOrb && currentTargetMachine.Operatable != null)
        {
            currentTargetMachine.Operatable.OnAButtonDown();
        }

        if(launcherMachine != null && isCarryingOrb)
        {
            DropOrb();
        }
    }

    void OnXButtonDown()
    {
        if (currentTargetMachine != null && !isCarryingOrb && currentTargetMachine.Operatable != null)
        {
            // The machine's own toggle then raises its state event, which sets Operating or
            // Walking.
            TriggerAnimation("Operate");
            currentTargetMachine.Operatable.OnXButtonDown();
        }
    }
    #endregion

    #region Orb
    private void CarryOrb(Interactions.Type type)
    {
        carryingOrbType = type;
        isCarryingOrb = true;

        switch(type)
        {
            case Interactions.Type.Energy:
                orb = Instantiate(energyOrbPrefab, orbParent);
                break;
            case Interactions.Type.Height:
                orb = Instantiate(heightOrbPrefab, orbParent);
                break;
            case Interactions.Type.Length:
                orb = Instantiate(lengthOrbPrefab, orbParent);
                break;
            case Interactions.Type.Phase:
                orb = Instantiate(phaseOrbPrefab, orbParent);
                break;
        }

        // The carried orb sits at the origin of orbParent.
        orb.transform.localPosition = Vector2.zero;
    }

    private void DropOrb()
    {
        // Reports the type before clearing it.
        levelManager.DropOrb(carryingOrbType);
        isCarryingOrb = false;
        carryingOrbType = Interactions.Type.None;
        Destroy(orb);
    }
    #endregion

    #region Animations
    void TriggerAnimation(string name)
    {
        if(animator != null)
        {
            animator.SetTrigger(name);
        }
    }
    #endregion

    #region OrbEvents
    /// <summary>
    /// A new level discards any orb being carried, and frees a player who was operating, as every
    /// machine starts the level Waiting or Inactive.
    /// </summary>
    private void OnLevelAssigned(Level lvl)
    {
        State = PlayerState.Walking;
        isCarryingOrb = false;
        carryingOrbType = Interactions.Type.None;
        Destroy(orb);
    }
    #endregion

    #region MachineEvents
    void OnMachineStateChanged(Interactions.State state, Interactions.Type type)
    {
        if (state == Interactions.State.Collected)
        {
            CarryOrb(type);
            // Collecting ends operating, and the player walks away carrying the orb.
            State = PlayerState.Walking;
        }
        else if (state == Interactions.State.Waiting)
        {
            State = PlayerState.Walking;
        }
        else if (state == Interactions.State.Active)
        {
            State = PlayerState.Operating;
        }
    }
    #endregion
}
