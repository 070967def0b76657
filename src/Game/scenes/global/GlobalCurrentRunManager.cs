using System.Linq;
using Game.data;
using Game.scenes.global.ui;

namespace Game.scenes.global;

public static class GlobalCurrentRunManager
{
    public static SaveData SaveData;
    public static UI UI;
    public static Frog CurrentControlledFrog;

    /// <summary>
    /// The frog's base income per minute: the sum of its qualities whose stat is a currency.
    /// </summary>
    public static double GetIncomeOverTime(FrogSaveData frogSaveData)
    {
        return frogSaveData.Qualities.Where(quality => GlobalDataManager.QualityStatDataRaw[quality.QualityType].IsCurrency)
            .Sum(quality => quality.QualityValue);
    }
}
