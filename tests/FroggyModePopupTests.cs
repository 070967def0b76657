/*
 * Checks what the froggy-mode pop-up shows for Run.Start's frogs. Each test opens it with a frog's
 * save taken from GlobalFrogManager.FrogCards and steps 0.25-second frames, where each whole
 * second is one tick of the frog and breeding timers.
 */
using Game.scenes.global;
using Game.scenes.global.ui.pop_ups.froggy_mode;
using Godot;
using Xunit;

namespace Game.Tests;

public class FroggyModePopupTests
{
    private static FroggyModePopup Open(SceneTree tree, string frogId) => tree.Open<FroggyModePopup>("pop_ups/froggy_mode/FroggyModePopup",
        popup => popup.FrogSaveData = GlobalFrogManager.FrogCards[frogId].Frog.FrogSaveData);

    [Fact]
    public void AGrowingFrogShowsItsXpAndItsQualitiesOnceGrown()
    {
        SceneTree tree = Run.Start();
        FroggyModePopup popup = Open(tree, "baby");
        Node stats = popup.GetNode("FrogStatContainer");
        // baby is GOLDEN, which the save leaves undiscovered, and its qualities are still pending,
        // so the name is expected hidden and each value as ???.
        Assert.False(popup.Get<RichTextLabel>("FrogName").Visible);
        Assert.Equal(new[] { "[center]+$??? gold[/center]", "[center]+???% frog income[/center]", "[center]+??? croak[/center]" }, stats.Texts());

        // One tick leaves 1 of 2 seconds, and 59/60 is a 60-second pack growth time minus that 1.
        tree.Seconds(1);
        Assert.Equal("[center]59/60 xp[/center]", popup.Get<RichTextLabel>("ExperienceText").Text);

        // Five frames: the fourth is the second tick, which moves the pending qualities over, and
        // the texts are checked one frame after.
        tree.Seconds(1.25);
        Assert.Equal(new[] { "[center]+$4 gold[/center]", "[center]+10% frog income[/center]", "[center]+1 croak[/center]" }, stats.Texts());
    }

    [Fact]
    public void AnAdultFrogShowsItsQualitiesAndIncome()
    {
        FroggyModePopup popup = Open(Run.Start(), "adult");

        Assert.Equal("[center]Green Frog[/center]", popup.Get<RichTextLabel>("FrogName").Text);
        Assert.Equal(new[] { "[center]+$10 gold[/center]", "[center]+25% frog income[/center]", "[center]+3 croak[/center]" },
            popup.GetNode("FrogStatContainer").Texts());
        Assert.Equal("[center]$12 per minute[/center]", popup.Get<RichTextLabel>("FrogIncomePerMinute").Text);
        Assert.Equal(60, popup.Get<ProgressBar>("ExperienceBar").Value);
    }

    [Fact]
    public void ABreedingFrogShowsBreedingProgress()
    {
        SceneTree tree = Run.Start();
        FroggyModePopup popup = Open(tree, "breeder");
        ProgressBar bar = popup.Get<ProgressBar>("ExperienceBar");
        Assert.False(popup.Get<RichTextLabel>("ExperienceText").Visible);

        // b1 has 3 of 4 seconds left; one tick leaves 2, and 4 minus 2 gives the expected 2.
        tree.Seconds(1);
        Assert.Equal(2, bar.Value);
        tree.Seconds(2);
        Assert.Equal(bar.MaxValue, bar.Value);
    }

    [Fact]
    public void BackReleasesControlAndClosesOnlyWhileTheFrogIsControlled()
    {
        SceneTree tree = Run.Start();
        // The frog is the controlled one but has no FrogControlComponent yet, and the first Back
        // is expected to leave the pop-up open.
        Frog frog = GlobalCurrentRunManager.CurrentControlledFrog = GlobalFrogManager.FrogCards["breeder"].Frog;
        FroggyModePopup popup = Open(tree, "breeder");
        popup.Press("BackButton");
        tree.Seconds(1);
        Assert.True(GodotObject.IsInstanceValid(popup));

        Node component = frog.FrogControlComponent = new Node();
        popup.Press("BackButton");
        tree.Seconds(3);

        Assert.Null(frog.FrogControlComponent);
        Assert.False(GodotObject.IsInstanceValid(component) || GodotObject.IsInstanceValid(popup));
        // The breeding timer kept ticking to 0, yet the bar is expected at 2, its value after the
        // first second.
        Assert.Equal(2, popup.Get<ProgressBar>("ExperienceBar").Value);
    }
}
