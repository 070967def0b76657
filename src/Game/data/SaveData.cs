using System.Collections.Generic;

namespace Game.data;

/// <summary>
/// The run's save. DiscoveredFrogs has a key for every kind of frog; null means not yet discovered.
/// </summary>
public class SaveData
{
    public List<FrogSaveData> Frogs = new();
    public Dictionary<string, BreedingSaveData> Breedings = new();
    public Dictionary<string, double> Stats = new();
    public Dictionary<string, bool?> DiscoveredFrogs = new();
    public double Gold;
}

public class FrogSaveData
{
    public string Id, FrogDataId, PackPurchasedFrom, BreedingId;
    public bool Locked;
    public int TimeLeftUntilGrown;
    public double SellPrice, BabySellPrice;
    public List<FrogSaveQuality> Qualities = new(), PendingQualities = new();
}

public class FrogSaveQuality
{
    public string QualityId, QualityType;
    public double QualityValue;
}

public class BreedingSaveData
{
    public int MaximumTime, TimeLeftUntilCompleted;
}
