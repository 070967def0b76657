/*
 * Static state carries over between tests (the save, GlobalFrogManager's tables, the main loop and
 * the input handler), so the assembly attribute runs tests one at a time and every test begins
 * with Start. The extensions open a pop-up scene, step whole frames, and read or press its
 * children by name.
 */
using System.Linq;
using BrasaRenGodotUtilities;
using Game.data;
using Game.scenes.global;
using Game.scenes.global.ui;
using Godot;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

// A run as the engine starts it: the autoloads and the UI in a new tree, over a fresh save.
public static class Run
{
    private static FrogSaveQuality Quality(string type, double value) => new() { QualityId = "RARE", QualityType = type, QualityValue = value };

    /// <summary>
    /// Growing frogs are GOLDEN, which the save leaves undiscovered (null), and grown ones are
    /// GREEN, which it marks discovered.
    /// </summary>
    private static FrogSaveData Frog(string id, int timeLeft, bool locked = false, string breedingId = null) => new()
    {
        Id = id, FrogDataId = timeLeft > 0 ? "GOLDEN" : "GREEN", PackPurchasedFrom = "POND", TimeLeftUntilGrown = timeLeft,
        Locked = locked, BreedingId = breedingId, SellPrice = 30, BabySellPrice = 5,
    };

    public static SceneTree Start()
    {
        FrogSaveData adult = Frog("adult", 0), baby = Frog("baby", 2);
        adult.Qualities.AddRange(new[] { Quality("GOLD", 10), Quality("FROG_INCOME", 25), Quality("CROAK", 3) });
        baby.PendingQualities.AddRange(new[] { Quality("GOLD", 4), Quality("FROG_INCOME", 10), Quality("CROAK", 1) });
        // Set before the tree exists, since GlobalFrogManager._Ready reads it when added below.
        GlobalCurrentRunManager.SaveData = new SaveData
        {
            Frogs = { adult, baby, Frog("locked", 0, true), Frog("lockedBaby", 9, true), Frog("breeder", 0, false, "b1") },
            Breedings = { ["b1"] = new BreedingSaveData { MaximumTime = 4, TimeLeftUntilCompleted = 3 } },
            Stats = { ["FROG_INCOME"] = 20 },
            DiscoveredFrogs = { ["GREEN"] = true, ["GOLDEN"] = null },
        };
        SceneTree tree = new();
        foreach (Node node in new Node[] { new GlobalInputManager(), new GlobalFrogManager(), new GlobalSoundManager(), new GlobalPopupManager(), new UI() })
        {
            tree.Root.AddChild(node);
        }
        return tree;
    }

    /// <summary>
    /// set runs before AddChild, so what it sets is in place when the pop-up's _Ready runs.
    /// </summary>
    public static T Open<T>(this SceneTree tree, string scene, System.Action<T> set) where T : Node, new()
    {
        T popup = ResourceLoader.Load<PackedScene>("res://scenes/global/ui/" + scene + ".tscn").Instantiate<T>();
        set(popup);
        tree.Root.AddChild(popup);
        return popup;
    }

    public static void Seconds(this SceneTree tree, double seconds)
    {
        // Whole 0.25 frames: 1 second is four frames and one tick, and 1.25 is five frames.
        for (int frame = 0; frame < seconds * 4; frame++) tree.Step(0.25);
    }

    public static T Get<T>(this Node popup, string name) where T : Node => (T)popup.GetNode(name);
    // A click reaches only an enabled button.
    public static void Press(this Node popup, string button)
    {
        if (!popup.Get<BaseButton>(button).Disabled) popup.GetNode(button).EmitSignal(BaseButton.SignalName.ButtonUp);
    }
    public static string[] Texts(this Node container) => container.GetChildren().Select(label => ((RichTextLabel)label).Text).ToArray();
}
