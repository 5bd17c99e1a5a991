/*
 * Tweens the X scale of every listed wave transform to a given amount over one second.
 * LevelManager calls SetWaveLength, and pressing A on the keyboard sets a random length.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WaveAnimController : MonoBehaviour {
    public List<Transform> m_Waves;
    private float m_TweenDurationTime = 1f;

    void Start()
    { 
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            SetWaveLength(Random.Range(0.1f, 1f));
        }
    }

    public void SetWaveLength(float length)
    {
         TweenScaleTransforms(length);
    }
    
    private void TweenScaleTransforms(float amount)
    {
        foreach(Transform t in m_Waves)
        {
            t.DOScaleX(amount, m_TweenDurationTime);
        }
    }
}
