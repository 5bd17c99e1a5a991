/*
 * Keeps a row of orb indicators matching the current level and fills them as orbs are delivered.
 * On each level assignment it hides every pooled orb, then shows or creates one orb per slot. The
 * first three slots are for height, length and phase, followed by one for each energy orb of the
 * level. Each drop event fills the slot of its type, and energy slots fill left to right.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbsController : MonoBehaviour
{
    public GameObject m_OrbPrefab;
    public LevelManager m_LevelManager;
    /// <summary>
    /// Pool of orb objects; it only grows, and extra ones stay hidden on smaller levels.
    /// </summary>
    public List<GameObject> orbs;

    /// <summary>
    /// Number of energy orbs delivered in this level; reset on each level assignment.
    /// </summary>
    private int m_ActivatedEnergyCount;

    private Color EnergyColor = new Color(.8f, .8f, .8f);
    private Color HeightColor = Color.blue;
    private Color LengthColor = Color.green;
    private Color PhaseColor = new Color(.76f, 0, 1);

    /// <summary>
    /// Horizontal spacing and first x position of the orb row, in the controller's local space.
    /// </summary>
    float m_Space = .9f;
    float m_StartingPosX = -2.3f;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Type None falls through to white.
    /// </summary>
    private Color GetTypeColor(Interactions.Type type)
    {
        Color c = Color.white;

        switch (type)
        {
            case Interactions.Type.Energy:
                c = EnergyColor;
                break;
            case Interactions.Type.Height:
                c = HeightColor;
                break;
            case Interactions.Type.Length:
                c = LengthColor;
                break;
            case Interactions.Type.Phase:
                c = PhaseColor;
                break;
        }

        return c;
    }

    private GameObject InstantiateOrb()
    {
        return Instantiate(m_OrbPrefab, transform);
    }

    #region Events
    private void OnLevelAssigned(Level lvl)
    {
        m_ActivatedEnergyCount = 0;
        if(orbs.Count > 0)
        {
            foreach(var orb in orbs)
            {
                orb.SetActive(false);
            }
        }

        // Example: EnergyCount 2 gives 5 slots at x -2.3, -1.4, -0.5, 0.4 and 1.3.
        for (int i = 0; i < lvl.EnergyCount + 3; i++)
        {
            // A pooled orb is only reactivated and keeps the position it got when created; only
            // new orbs are placed.
            if (orbs.Count < i + 1)
            {
                orbs.Add(InstantiateOrb());
                orbs[i].transform.localPosition = new Vector3(m_StartingPosX + (i * m_Space), 0, 0);
            }
            else
            {
                orbs[i].SetActive(true);
            }

            //Assign orbs
            if (i == 0)
            {
                // Assign resets each orb to an empty frame in its type's colour, clearing any fill
                // from the previous level.
                orbs[i].GetComponent<OrbUI>().Assign(GetTypeColor(Interactions.Type.Height));
            }
            else if (i == 1)
            {
                orbs[i].GetComponent<OrbUI>().Assign(GetTypeColor(Interactions.Type.Length));
            }
            else if (i == 2)
            {
                orbs[i].GetComponent<OrbUI>().Assign(GetTypeColor(Interactions.Type.Phase));
            }
            else
            {
                orbs[i].GetComponent<OrbUI>().Assign(GetTypeColor(Interactions.Type.Energy));
            }
        }
    }

    private void OnOrbDropped(Interactions.Type type)
    {
        switch (type)
        {
            case Interactions.Type.Energy:
                // The count is raised before indexing, so the first energy drop fills slot 3 and
                // the second fills slot 4.
                m_ActivatedEnergyCount++;
                orbs[2 + m_ActivatedEnergyCount].GetComponent<OrbUI>().Fill();
                break;
            case Interactions.Type.Height:
                orbs[0].GetComponent<OrbUI>().Fill();
                break;
            case Interactions.Type.Length:
                orbs[1].GetComponent<OrbUI>().Fill();
                break;
            case Interactions.Type.Phase:
                orbs[2].GetComponent<OrbUI>().Fill();
                break;
        }
    }
    #endregion

    /// <summary>
    /// The level manager's events are followed only while enabled.
    /// </summary>
    private void OnEnable()
    {
        m_LevelManager.OnLevelAssigned += OnLevelAssigned;
        m_LevelManager.OnOrbDropped += OnOrbDropped;
    }

    private void OnDisable()
    {
        m_LevelManager.OnLevelAssigned -= OnLevelAssigned;
        m_LevelManager.OnOrbDropped -= OnOrbDropped;
    }

}
