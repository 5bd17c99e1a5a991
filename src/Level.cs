/*
 * Holds one round's target height, length and phase, the number of energy orbs it needs and its
 * time limit, plus completion flags and the values the player has entered. LevelManager creates it
 * and sets the flags as orbs are dropped. It treats the level as finished when all three flags are
 * set and the completed energy count equals EnergyCount.
 */
using UnityEngine;

public class Level
{
    private float height;
    private float length;
    private float phase;
    private int energyCount;

    private bool isHeightCompleted;
    private bool isLengthCompleted;
    private bool isPhaseCompleted;
    private int completedEnergyCount;

    public float enteredHeight;
    public float enteredLength;
    public float enteredPhase;

    public float duration;

    public Level(float height, float length, float phase, int energyCount, float duration)
    {
        this.height = height;
        this.length = length;
        this.phase = phase;
        this.energyCount = energyCount;

        // Entered values start at zero for every new level, whatever the targets are.
        enteredHeight = 0f;
        enteredLength = 0f;
        enteredPhase = 0f;

        this.duration = duration;
    }

    public float Height
    {
        get{ return height; }
    }

    public float Length
    {
        get{ return length; }
    }

    public float Phase
    {
        get{ return phase; }
    }

    public int EnergyCount
    {
        get{ return energyCount; }
    }

    public bool IsHeightCompleted
    {
        get{ return isHeightCompleted; }
        set{ isHeightCompleted = value; }
    }

    public bool IsLengthCompleted
    {
        get{ return isLengthCompleted; }
        set{ isLengthCompleted = value; }
    }

    public bool IsPhaseCompleted
    {
        get{ return isPhaseCompleted; }
        set{ isPhaseCompleted = value; }
    }

    public int CompletedEnergyCount
    {
        get{ return completedEnergyCount; }
        set{ completedEnergyCount = value; }
    }
}
