/*
 * Data classes that GlobalDataManager fills from JSON by id; a pack's GetGrowthTime returns its
 * GrowthTime field.
 */
using Godot;

namespace Game.data;

public class ShopFrogPackData
{
    public int GrowthTime;

    public int GetGrowthTime(FrogSaveData frogSaveData) => GrowthTime;
}

public class QualityStatData
{
    public string Name;
    public bool IsCurrency, IsPercent;
}

public class QualityData
{
    public string Name;
    public Color Color;
}

public class FrogData
{
    public string Name;
}
