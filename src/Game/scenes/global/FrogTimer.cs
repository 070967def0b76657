/*
 * Counts the FrogSaveData's TimeLeftUntilGrown down one per Tick and reports the pack's growth
 * time minus the time left, so 60 with 2 left gives 59. The pack is looked up by
 * PackPurchasedFrom, so an unknown pack throws. Qualities move before TimeComplete fires, so its
 * handlers see them, and at 0 or below Tick does nothing.
 */
using System;
using Game.data;

namespace Game.scenes.global;

/// <summary>
/// Grows a frog a second a tick; when grown its pending qualities become qualities.
/// </summary>
public class FrogTimer
{
    public event Action<int> ElapsedTime;
    public event Action<FrogSaveData> TimeComplete;
    private readonly FrogSaveData FrogSaveData;

    public FrogTimer(FrogSaveData frogSaveData)
    {
        FrogSaveData = frogSaveData;
    }

    public void Tick()
    {
        if (FrogSaveData.TimeLeftUntilGrown <= 0) return;
        FrogSaveData.TimeLeftUntilGrown--;
        int growthTime = GlobalDataManager.ShopFrogPackDataRaw[FrogSaveData.PackPurchasedFrom].GetGrowthTime(FrogSaveData);
        ElapsedTime?.Invoke(growthTime - FrogSaveData.TimeLeftUntilGrown);
        if (FrogSaveData.TimeLeftUntilGrown > 0) return;
        FrogSaveData.Qualities.AddRange(FrogSaveData.PendingQualities);
        FrogSaveData.PendingQualities.Clear();
        TimeComplete?.Invoke(FrogSaveData);
    }
}
