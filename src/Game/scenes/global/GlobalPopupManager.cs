using BrasaRenGodotUtilities;
using Godot;

namespace Game.scenes.global;

public partial class GlobalPopupManager : Node
{
    private static GlobalPopupManager Instance;

    public override void _Ready()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the gold gained in a label that fades out and is then freed.
    /// </summary>
    public static void CreateGoldAdjustmentEffect(double gold)
    {
        RichTextLabel label = new RichTextLabel { Text = "+$" + GlobalDoubleFormatter.DisplayFormat(gold) };
        Instance.AddChild(label);
        Tween tween = GlobalTweenFactory.Create();
        tween.TweenProperty(label, "modulate", new Color(1, 1, 1, 0), 1);
        tween.TweenCallback(Callable.From(label.QueueFree));
    }
}
