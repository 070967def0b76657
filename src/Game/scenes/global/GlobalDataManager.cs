/*
 * The static fields load on first use of the class, in declaration order, so a missing or
 * malformed file surfaces there as a TypeInitializationException. Each file must hold one JSON
 * object of id to entry. IncludeFields is needed because the data classes use public fields, which
 * System.Text.Json skips by default. An unknown FrogDataId makes GetFrogDataFromFrogSave throw
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Text.Json;
using Game.data;
using Godot;

namespace Game.scenes.global;

/// <summary>
/// The game's data by id, read from the JSON files in res://data/.
/// </summary>
public static class GlobalDataManager
{
    public static readonly Dictionary<string, ShopFrogPackData> ShopFrogPackDataRaw = Load<ShopFrogPackData>("ShopFrogPacks");
    public static readonly Dictionary<string, QualityStatData> QualityStatDataRaw = Load<QualityStatData>("QualityStats");
    public static readonly Dictionary<string, QualityData> QualityDataRaw = Load<QualityData>("Qualities");
    private static readonly Dictionary<string, FrogData> FrogDataRaw = Load<FrogData>("Frogs");

    public static FrogData GetFrogDataFromFrogSave(FrogSaveData frogSaveData)
    {
        return FrogDataRaw[frogSaveData.FrogDataId];
    }

    private static Dictionary<string, T> Load<T>(string name)
    {
        return JsonSerializer.Deserialize<Dictionary<string, T>>(FileAccess.GetFileAsString("res://data/" + name + ".json"),
            new JsonSerializerOptions { IncludeFields = true });
    }
}
