// The start: plays the engine's part (the tree, the autoloads, frames and button presses) and
// prints what the screen shows.
using System;
using System.Linq;
using BrasaRenGodotUtilities;
using Game.data;
using Game.scenes.global;
using Game.scenes.global.ui;
using Game.scenes.global.ui.pop_ups.froggy_mode;
using Godot;

FrogSaveData growing = new() { Id = "tadpole", FrogDataId = "GOLDEN", PackPurchasedFrom = "POND", TimeLeftUntilGrown = 3, BabySellPrice = 8 };
growing.PendingQualities.Add(new FrogSaveQuality { QualityId = "RARE", QualityType = "GOLD", QualityValue = 10 });
growing.PendingQualities.Add(new FrogSaveQuality { QualityId = "COMMON", QualityType = "FROG_INCOME", QualityValue = 20 });
// Set before the tree is built, since GlobalFrogManager._Ready reads it when it joins the root
// below.
GlobalCurrentRunManager.SaveData = new SaveData
{
    Frogs =
    {
        new() { Id = "green", FrogDataId = "GREEN", SellPrice = 30 }, growing,
        new() { Id = "locked", FrogDataId = "GREEN", Locked = true, SellPrice = 30 },
        new() { Id = "breeder", FrogDataId = "GREEN", BreedingId = "b1", SellPrice = 30 },
    },
    Breedings = { ["b1"] = new BreedingSaveData { MaximumTime = 120, TimeLeftUntilCompleted = 90 } },
    Stats = { ["FROG_INCOME"] = 25 },
    DiscoveredFrogs = { ["GREEN"] = true, ["GOLDEN"] = null },
    Gold = 100,
};

// The new tree also becomes Engine's main loop, which GlobalTweenFactory and QueueFree go through.
SceneTree tree = new();
Node popupManager = new GlobalPopupManager();
// The root is already in the tree, so each node's _Ready runs as it is added, in this order.
foreach (Node node in new[] { new GlobalInputManager(), new GlobalFrogManager(), new GlobalSoundManager(), popupManager, new UI() })
{
    tree.Root.AddChild(node);
}

string Text(Node node) => ((RichTextLabel)node).Text;
void Step(double seconds)
{
    // Four 0.25-second frames per second, so Step(0.25) runs one.
    for (int frame = 0; frame < seconds * 4; frame++) tree.Step(0.25);
}

SellFrogsPopup sell = ResourceLoader.Load<PackedScene>("res://scenes/global/ui/SellFrogsPopup.tscn").Instantiate<SellFrogsPopup>();
// Set before AddChild, so the field holds its value when the pop-up's _Ready runs.
sell.Adult = true;
tree.Root.AddChild(sell);
Console.WriteLine(Text(sell.GetNode("FrogsBeingSoldText")) + "\nGold before: " + GlobalCurrentRunManager.SaveData.Gold);
// Runs the handlers connected to the button's button_up signal, as a click would.
sell.GetNode("YesButton").EmitSignal(BaseButton.SignalName.ButtonUp);
// Reads the popup manager's first child, where CreateGoldAdjustmentEffect adds its label.
Console.WriteLine("Effect: " + Text(popupManager.GetChildren()[0]));
// Four frames: queued frees run, tweens advance a second, and GlobalFrogManager ticks once, so a
// growing frog that is still held drops to 2 seconds left.
Step(1);
Console.WriteLine($"Gold after: {GlobalCurrentRunManager.SaveData.Gold}\nFrogs left: " +
                  string.Join(", ", GlobalCurrentRunManager.SaveData.Frogs.Select(frog => frog.Id)) + $"\nSell pop-up freed: {!GodotObject.IsInstanceValid(sell)}");

// The player takes control of the growing frog.
Frog frog = GlobalCurrentRunManager.CurrentControlledFrog = GlobalFrogManager.FrogCards[growing.Id].Frog;
// Any node serves as the control component; ReleaseControl queues it for freeing and clears the
// field.
frog.FrogControlComponent = new Node();
FroggyModePopup froggy = ResourceLoader.Load<PackedScene>("res://scenes/global/ui/pop_ups/froggy_mode/FroggyModePopup.tscn").Instantiate<FroggyModePopup>();
froggy.FrogSaveData = growing;
tree.Root.AddChild(froggy);
void PrintQualities() => Console.WriteLine("Qualities: " + string.Join(" ", froggy.GetNode("FrogStatContainer").GetChildren().Select(Text)));
Console.WriteLine($"Name shown: {((CanvasItem)froggy.GetNode("FrogName")).Visible}");
PrintQualities();
while (growing.TimeLeftUntilGrown > 0)
{
    Step(1);
    Console.WriteLine(Text(froggy.GetNode("ExperienceText")));
}
// One frame more after the last tick, as the growing-frog test also allows before it reads the
// qualities.
Step(0.25);
PrintQualities();
Console.WriteLine(Text(froggy.GetNode("FrogIncomePerMinute")));
froggy.GetNode("BackButton").EmitSignal(BaseButton.SignalName.ButtonUp);
Step(1);
Console.WriteLine($"Control released: {frog.FrogControlComponent == null}\nFroggy pop-up freed: {!GodotObject.IsInstanceValid(froggy)}");
