/*
 * _Ready replaces all three tables from GlobalCurrentRunManager.SaveData, so the save must be set
 * before this node enters the tree, and a duplicate frog id makes ToDictionary throw. Only frogs
 * with time left get a FrogTimer. SellFrog pays for the frog, then drops it from the save, its
 * card and its timer.
 */
using System.Collections.Generic;
using System.Linq;
using Game.data;
using Game.scenes.global.ui.pop_ups.frogs;
using Godot;

namespace Game.scenes.global;

/// <summary>
/// Autoload that holds the run's frog cards and timers, by frog and breeding id, and ticks the
/// timers once for each whole second.
/// </summary>
public partial class GlobalFrogManager : Node
{
    public static Dictionary<string, FrogCard> FrogCards = new();
    public static Dictionary<string, FrogTimer> FrogTimers = new();
    public static Dictionary<string, BreedingTimer> BreedingTimers = new();
    private double SecondElapsed;

    public override void _Ready()
    {
        SaveData saveData = GlobalCurrentRunManager.SaveData;
        FrogCards = saveData.Frogs.ToDictionary(frog => frog.Id, frog => new FrogCard { Frog = new Frog { FrogSaveData = frog } });
        FrogTimers = saveData.Frogs.Where(frog => frog.TimeLeftUntilGrown > 0).ToDictionary(frog => frog.Id, frog => new FrogTimer(frog));
        BreedingTimers = saveData.Breedings.ToDictionary(breeding => breeding.Key, breeding => new BreedingTimer(breeding.Value));
    }

    public override void _Process(double delta)
    {
        // The remainder carries between frames: four 0.25 frames sum to exactly 1 and tick once,
        // while one 2.5 frame ticks twice and keeps 0.5.
        for (SecondElapsed += delta; SecondElapsed >= 1; SecondElapsed--)
        {
            foreach (FrogTimer frogTimer in FrogTimers.Values) frogTimer.Tick();
            foreach (BreedingTimer breedingTimer in BreedingTimers.Values) breedingTimer.Tick();
        }
    }

    public static void SellFrog(FrogSaveData frogSaveData)
    {
        // The price follows growth at the time of sale: any time left pays BabySellPrice,
        // otherwise SellPrice.
        GlobalCurrentRunManager.SaveData.Gold += frogSaveData.TimeLeftUntilGrown > 0 ? frogSaveData.BabySellPrice : frogSaveData.SellPrice;
        GlobalCurrentRunManager.SaveData.Frogs.Remove(frogSaveData);
        FrogCards.Remove(frogSaveData.Id);
        FrogTimers.Remove(frogSaveData.Id);
    }
}
