/*
 * Runs the round loop. Start creates the first level. AssignNewLevel draws random targets and an
 * energy count, gives each machine a job type and an operator UI, and resets the timer. Dropped
 * orbs mark parts of the level complete, and once all are done a new level is assigned. Running
 * out of time also assigns a new level and shakes the camera. Update scales the wave visuals with
 * elapsed time, and the events broadcast level changes and the player's entered values.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	private Level currentLevel;
	private int levelCount;

    [SerializeField]
    private GameObject energyOperatorUIPrefab;
    [SerializeField]
    private GameObject heightOperatorUIPrefab;
    [SerializeField]
    private GameObject lengthOperatorUIPrefab;
    [SerializeField]
    private GameObject phaseOperatorUIPrefab;

    [SerializeField]
    private List<Machine> machines;

    [SerializeField]
    private WaveAnimController waveAnimController;

    [SerializeField]
    private ScreenShake screenShake;

    /// <summary>
    /// Raised with the new level before machine types are assigned, so listeners receive the
    /// targets first.
    /// </summary>
    public System.Action<Level> OnLevelAssigned;
    public System.Action<float> OnHightChanged;
    public System.Action<float> OnLengthChanged;
    public System.Action<float> OnPhaseChanged;
    public System.Action<float> OnTimeChanged;

    public System.Action<Interactions.Type> OnOrbDropped;

	/// <summary>
	/// Wave visuals update every 0.1 seconds, not every frame. timePassedUntilTimeInterval counts
	/// toward that interval, and timePassed counts toward the level's duration.
	/// </summary>
	private float timeInterval = 0.1f;
	private float timePassedUntilTimeInterval;
	private float timePassed;

    public Level CurrentLevel
    {
        get{ return currentLevel; }
    }

	// Use this for initialization
	void Start ()
	{
		levelCount = 0;
		AssignNewLevel();
	}

    private void Update()
    {
		timePassedUntilTimeInterval += Time.deltaTime;
		timePassed += Time.deltaTime;

		// Example: in a 45-second level, 22.5 seconds in gives a wave length of 1, and the end
		// gives 2. The interval counter is set back to zero rather than reduced, so any time past
		// 0.1 is dropped.
		if(timePassedUntilTimeInterval >= timeInterval)
		{
			timePassedUntilTimeInterval = 0f;
			waveAnimController.SetWaveLength(2f * timePassed / currentLevel.duration);
		}

		CheckLevelFinishedDueToTime();
    }

    /// <summary>
    /// Notifies listeners first, then records the orb on the level: Height, Length and Phase set
    /// their flags, Energy adds one to the count, and None changes nothing. Completion is checked
    /// after every drop.
    /// </summary>
    public void DropOrb(Interactions.Type type)
    {
        if(OnOrbDropped != null)
        {
            OnOrbDropped(type);
        }

        switch(type)
        {
            case Interactions.Type.Height:
                currentLevel.IsHeightCompleted = true;
                break;
            case Interactions.Type.Length:
                currentLevel.IsLengthCompleted = true;
                break;
            case Interactions.Type.Phase:
                currentLevel.IsPhaseCompleted = true;
                break;
            case Interactions.Type.Energy:
                currentLevel.CompletedEnergyCount++;
                break;
        }

        CheckLevelFinished();
    }
    public void ChangeWaveHeight(float height)
    {
        currentLevel.enteredHeight = height;
        if(OnHightChanged != null)
        {
            OnHightChanged(height);
        }
    }

    public void ChangeWaveLength(float length)
    {
        currentLevel.enteredLength = length;
        if(OnLengthChanged != null)
        {
            OnLengthChanged(length);
        }
    }

    public void ChangeWavePhase(float phase)
    {
        currentLevel.enteredPhase = phase;
        if(OnPhaseChanged != null)
        {
            OnPhaseChanged(phase);
        }
    }

    /// <summary>
    /// Levels are numbered from 1, and that number sets the duration. Random.Range with int bounds
    /// excludes the maximum, so the energy count is 1, 2 or 3; the float targets fall between 0.1
    /// and 1.
    /// </summary>
    private void AssignNewLevel()
    {
        levelCount++;
        float newHeight = Random.Range(0.1f, 1f);
        float newLength = Random.Range(0.1f, 1f);
        float newPhase = Random.Range(0.1f, 1f);
        int newEnergyCount = Random.Range(1, 4);

        float duration = GetDurationByLevelCount(levelCount);

        currentLevel = new Level(newHeight, newLength, newPhase, newEnergyCount, duration);

        if(OnLevelAssigned != null)
        {
            OnLevelAssigned(currentLevel);
        }

        AssignMachinesRandomTypes(newEnergyCount);

		// Resetting here also covers the timeout path, so every new level gets its full duration.
		timePassed = 0f;
    }

    /// <summary>
    /// Sets every machine to None first. It then picks distinct machines for Height, Length and
    /// Phase, drawing again whenever a pick collides. Energy jobs go only on machines still set to
    /// None, and i-- repeats the draw whenever it hits a machine that already has a type. The list
    /// therefore needs at least three plus energyCount machines, or one of the loops never
    /// finishes.
    /// </summary>
    private void AssignMachinesRandomTypes(int energyCount)
    {
        foreach (var item in machines)
        {
            item.AssignInteractionType(Interactions.Type.None);
        }

        int heightMachineIndex = Random.Range(0, machines.Count);
        machines[heightMachineIndex].AssignInteractionType(Interactions.Type.Height);
        InstantiateHeightOperatorUI(machines[heightMachineIndex]);

        int lengthMachineIndex = Random.Range(0, machines.Count);
        while (lengthMachineIndex == heightMachineIndex)
        {
            lengthMachineIndex = Random.Range(0, machines.Count);
        }
        machines[lengthMachineIndex].AssignInteractionType(Interactions.Type.Length);
        InstantiateLengthOperatorUI(machines[lengthMachineIndex]);

        int phaseMachineIndex = Random.Range(0, machines.Count);
        while (phaseMachineIndex == heightMachineIndex || phaseMachineIndex == lengthMachineIndex)
        {
            phaseMachineIndex = Random.Range(0, machines.Count);
        }
        machines[phaseMachineIndex].AssignInteractionType(Interactions.Type.Phase);
        InstantiatePhaseOperatorUI(machines[phaseMachineIndex]);

        for (int i = 0; i < energyCount; i++)
        {
            int energyMachineIndex = Random.Range(0, machines.Count);
            if (machines[energyMachineIndex].Interactable.m_Interactions.m_Type == Interactions.Type.None)
            {
                machines[energyMachineIndex].AssignInteractionType(Interactions.Type.Energy);
                InstantiateEnergyOperatorUI(machines[energyMachineIndex]);
            }
            else
            {
                i--;
            }
        }
    }

    /// <summary>
    /// Compares the energy count for equality, so the level ends only when exactly EnergyCount
    /// energy orbs have been dropped.
    /// </summary>
    private void CheckLevelFinished()
    {
        if(currentLevel.IsHeightCompleted &&
            currentLevel.IsLengthCompleted &&
            currentLevel.IsPhaseCompleted &&
            currentLevel.CompletedEnergyCount == currentLevel.EnergyCount)
        {
            AssignNewLevel();
        }
    }

    private void InstantiateEnergyOperatorUI(Machine machine)
    {
        GameObject operatorUI = Instantiate(energyOperatorUIPrefab, machine.transform);
        operatorUI.transform.localPosition = Vector3.zero;
    }

    private void InstantiateHeightOperatorUI(Machine machine)
    {
        GameObject operatorUI = Instantiate(heightOperatorUIPrefab, machine.transform);
        operatorUI.transform.localPosition = Vector3.zero;
    }

    private void InstantiateLengthOperatorUI(Machine machine)
    {
        GameObject operatorUI = Instantiate(lengthOperatorUIPrefab, machine.transform);
        operatorUI.transform.localPosition = Vector3.zero;
    }

    private void InstantiatePhaseOperatorUI(Machine machine)
    {
        GameObject operatorUI = Instantiate(phaseOperatorUIPrefab, machine.transform);
        operatorUI.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Duration drops by 5 seconds per level from 45 at level 1 to 20 at level 6. It stays at 20
    /// for levels 6 and 7 and at 15 for levels 8 and 9, and is 10 from level 10 on.
    /// </summary>
    private float GetDurationByLevelCount(int levelCount)
    {
        float duration = 0f;
        switch(levelCount)
        {
            case 1:
                duration = 45f;
                break;

            case 2:
                duration = 40f;
                break;

            case 3:
                duration = 35f;
                break;

            case 4:
                duration = 30f;
                break;

            case 5:
                duration = 25f;
                break;

            case 6:
                duration = 20f;
                break;

            case 7:
                duration = 20f;
                break;

            case 8:
                duration = 15f;
                break;

            case 9:
                duration = 15f;
                break;

            case 10:
                duration = 10f;
                break;

            default:
                duration = 10f;
                break;
        }
        return duration;
    }

    private void CheckLevelFinishedDueToTime()
    {
        if(timePassed > currentLevel.duration)
        {
            AssignNewLevel();

            screenShake.ShakeCamera(2f, 0.5f);
        }
    }
}
