using UnityEngine;

/// <summary>
/// Sits on the camera. For the given time the camera stands at its rest position offset at random
/// by up to the strength in x and y, then it returns to rest.
/// </summary>
public class ScreenShake : MonoBehaviour
{
    private Vector3 restPosition;
    private float timeLeft;
    private float strength;

    /// <summary>
    /// A shake called during another one keeps the first rest position.
    /// </summary>
    public void ShakeCamera(float duration, float strength)
    {
        if (timeLeft <= 0f)
        {
            restPosition = transform.localPosition;
        }
        timeLeft = duration;
        this.strength = strength;
    }

    private void Update()
    {
        if (timeLeft <= 0f)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft > 0f)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
        }
        else
        {
            transform.localPosition = restPosition;
        }
    }
}
