/*
 * Counts the shared BreedingSaveData down one second per Tick and reports MaximumTime minus time
 * left, so 4 with 3 left gives 2. Reaching 0 fires TimeComplete, and at 0 or below Tick does
 * nothing.
 */
using System;
using Game.data;

namespace Game.scenes.global;

public class BreedingTimer
{
    public event Action<int> ElapsedTime;
    public event Action<BreedingSaveData> TimeComplete;
    private readonly BreedingSaveData BreedingSaveData;

    public BreedingTimer(BreedingSaveData breedingSaveData)
    {
        BreedingSaveData = breedingSaveData;
    }

    public void Tick()
    {
        if (BreedingSaveData.TimeLeftUntilCompleted <= 0) return;
        BreedingSaveData.TimeLeftUntilCompleted--;
        ElapsedTime?.Invoke(BreedingSaveData.MaximumTime - BreedingSaveData.TimeLeftUntilCompleted);
        if (BreedingSaveData.TimeLeftUntilCompleted <= 0) TimeComplete?.Invoke(BreedingSaveData);
    }
}
