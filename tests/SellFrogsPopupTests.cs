/*
 * Checks the sell pop-up on Run.Start's save. For each mode, the field of that name is set and Yes
 * is pressed. The test then expects Closed, a disabled Yes, the previous input handler back and
 * the gold paid. It also expects the sold frogs gone from the save and FrogCards, one gold label,
 * and the pop-up freed within a second.
 */
using System.Linq;
using BrasaRenGodotUtilities;
using Game.scenes.global;
using Game.scenes.global.ui;
using Godot;
using Xunit;

namespace Game.Tests;

public class SellFrogsPopupTests
{
    [Theory]
    [InlineData("All", 35, "locked lockedBaby breeder")]
    [InlineData("Baby", 5, "adult locked lockedBaby breeder")]
    [InlineData("Adult", 30, "baby locked lockedBaby breeder")]
    public void YesSellsTheModesFreeFrogs(string mode, double gold, string left)
    {
        SceneTree tree = Run.Start();
        IInputHandler previousInputHandler = GlobalInputManager.InputHandler;
        // GetField finds only a public field named as the mode; a missing one gives null, and
        // SetValue then throws.
        SellFrogsPopup popup = tree.Open<SellFrogsPopup>("SellFrogsPopup", popup => popup.GetType().GetField(mode).SetValue(popup, true));
        bool closed = false;
        popup.Connect(SellFrogsPopup.SignalName.Closed, Callable.From(() => closed = true));

        popup.Press("YesButton");

        Assert.True(closed && popup.Get<Button>("YesButton").Disabled);
        Assert.Same(previousInputHandler, GlobalInputManager.InputHandler);
        Assert.Equal(gold, GlobalCurrentRunManager.SaveData.Gold);
        Assert.Equal(left, string.Join(" ", GlobalCurrentRunManager.SaveData.Frogs.Select(frog => frog.Id)));
        Assert.Equal(left, string.Join(" ", GlobalFrogManager.FrogCards.Keys));
        Assert.Equal(new[] { "+$" + gold }, tree.Root.GetChildren().OfType<GlobalPopupManager>().Single().Texts());
        tree.Seconds(1);
        Assert.False(GodotObject.IsInstanceValid(popup));
    }

    [Fact]
    public void TheBackActionClosesWithNothingSold()
    {
        SceneTree tree = Run.Start();
        IInputHandler previousInputHandler = GlobalInputManager.InputHandler;
        SellFrogsPopup popup = tree.Open<SellFrogsPopup>("SellFrogsPopup", popup => popup.All = true);
        int closed = 0;
        popup.Connect(SellFrogsPopup.SignalName.Closed, Callable.From(() => closed++));

        // Pressed defaults to false, so this is a ui_cancel release, which the next Step clears.
        Input.ParseInputEvent(new InputEventAction { Action = "ui_cancel" });
        tree.Step(0.25);
        popup.Press("YesButton");
        popup.Press("NoBackButton");
        tree.Seconds(1);

        Assert.Equal(1, closed);
        Assert.Same(previousInputHandler, GlobalInputManager.InputHandler);
        Assert.Equal(0, GlobalCurrentRunManager.SaveData.Gold);
        Assert.Equal(5, GlobalCurrentRunManager.SaveData.Frogs.Count);
        Assert.False(GodotObject.IsInstanceValid(popup));
    }
}
