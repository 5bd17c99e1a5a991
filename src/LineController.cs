using UnityEngine;

/// <summary>
/// Draws two sine lines. The player's line uses the entered height, length and phase. The target
/// line uses the current Level and scrolls over time.
/// </summary>
public class LineController : MonoBehaviour
{
  // The 2 child game objects which we create
  private GameObject m_ChildOne;
  private GameObject m_ChildTwo;
  // The 2 Line Renderers that we attach to our lines
  private LineRenderer m_lineRendererOne;
  private LineRenderer m_lineRendererTwo;
  public LevelManager m_LevelManager;
  private Level m_CurrentLevel;

  public Color m_c1 = Color.yellow;
  public Color m_c2 = Color.red;
  /// <summary>
  /// Both renderers get this point count once in Start. Changing it later does not resize them.
  /// </summary>
  public int m_lengthOfLineRenderer = 20;
  private float m_CoMultiplier= 5f;
  public float m_HieghtMultiplier = 1.0f;
  public float m_WidthtMultiplier = 0.5f;
  public float m_Phase = 0.1f;
  public float m_XOffset= 1f;
  public float m_YOffset= 1f;
  private float m_LineWidth =  0.1f;

    void Start()
    {
        m_ChildOne = new GameObject();
        m_ChildOne.name = "Players Line";
        m_ChildTwo = new GameObject();
        m_ChildTwo.name = "Target Line";
        // Make our child objects I guess, not required
        m_ChildOne.transform.SetParent(this.gameObject.transform);
        m_ChildTwo.transform.SetParent(this.gameObject.transform);
        // Pass off our game objects for construction
        CreateRenderer(m_c1,m_ChildOne, ref m_lineRendererOne);
        CreateRenderer(m_c2,m_ChildTwo, ref m_lineRendererTwo);
    }

    void Update ()
    { 
        // Point i sits at x = XOffset + i × width × 5 and y = sin(i + phase) × height × 5 +
        // YOffset. For example, i = 2 with width 0.5 gives x = 1 + 2 × 0.5 × 5 = 6.
        for (int i = 0; i < m_lengthOfLineRenderer; i++)
        {
            float t = Time.time;
            m_lineRendererOne.SetPosition(i
                , new Vector3( m_XOffset  + (i * m_WidthtMultiplier) * m_CoMultiplier
                , Mathf.Sin(((i )) + (m_Phase)) * m_HieghtMultiplier* m_CoMultiplier 
                + m_YOffset, 0f));

            // Adding Time.time to the sine argument makes only the target line move.
            // m_CurrentLevel is set only through OnLevelAssigned.
            m_lineRendererTwo.SetPosition(i,
                 new Vector3( m_XOffset + (i) * m_CurrentLevel.Length * m_CoMultiplier
                 , Mathf.Sin(((i ) + t) + (m_CurrentLevel.Phase)) * m_CurrentLevel.Height * m_CoMultiplier 
                 + m_YOffset, 0f));
        }
    }

    /// <summary>
    /// m_LevelManager must be assigned before this component is enabled. Subscribing here, ahead of
    /// every Start, lets the first assigned level arrive.
    /// </summary>
    private void OnEnable() {
        m_LevelManager.OnLevelAssigned += SetLevel;
        m_LevelManager.OnHightChanged += OnHeightChanged;
        m_LevelManager.OnLengthChanged += OnWidthChanged;
        m_LevelManager.OnPhaseChanged += OnPhaseChanged;
    }

    private void OnDisable() {
        m_LevelManager.OnLevelAssigned -= SetLevel;
        m_LevelManager.OnHightChanged -= OnHeightChanged;
        m_LevelManager.OnLengthChanged -= OnWidthChanged;
        m_LevelManager.OnPhaseChanged -= OnPhaseChanged;
    }
    // Create the 2 lines, note we pass off gameObject for the various objects, Then ref the LineRenderers
    // We've done this as C# doesn't like it when you attach multiple LineRenderers in quick succession
  void CreateRenderer(Color c, GameObject parent, ref LineRenderer l)
  {
        l = parent.AddComponent<LineRenderer>();
        //	This section changes the material, if you don't do this the material will be purple. You can use custom materials as well.
        l.material = new Material(Shader.Find("Particles/Additive"));
        l.widthMultiplier = m_LineWidth;
        // Fixes how many points SetPosition may address in Update.
        l.numPositions = m_lengthOfLineRenderer;
        l.startColor = c;
        l.endColor = c;

        // A layer named "Line" must exist in the project settings.
        l.gameObject.layer = LayerMask.NameToLayer("Line");
    }

    void SetLevel(Level lvl)
    {
        Debug.Log("H = " + lvl.Height);
        Debug.Log("L = " + lvl.Length);
        Debug.Log("P = " + lvl.Phase);
        m_CurrentLevel = lvl;
    }

    void OnHeightChanged(float h)
    {
        m_HieghtMultiplier = h;
    }
    void OnWidthChanged(float w)
    {
        m_WidthtMultiplier = w;
    }
    void OnPhaseChanged(float p)
    {
        m_Phase = p;
    }
}
