using UnityEngine;

/// <summary>
/// One slot in the row: a coloured frame that shows the fill once its orb is delivered.
/// </summary>
public class OrbUI : MonoBehaviour
{
    public SpriteRenderer m_FillSprite;
    public SpriteRenderer m_FrameSprite;

    private Color m_OrbColor;

    /// <summary>
    /// Fill hidden and white until Fill is called.
    /// </summary>
    public void Assign(Color c)
    {
        m_FillSprite.enabled = false;
        m_OrbColor = c;
        m_FrameSprite.color = m_OrbColor;
        m_FillSprite.color = Color.white;
    }

    public void Fill()
    {
        Debug.Log("Filling");
        m_FillSprite.gameObject.SetActive(true);
        m_FillSprite.enabled = true;
        m_FillSprite.color = m_OrbColor;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
