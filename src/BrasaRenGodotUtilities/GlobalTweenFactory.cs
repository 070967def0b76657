/*
 * Makes tweens on the main loop's SceneTree and kills them, skipping null tweens.
 */
using Godot;

namespace BrasaRenGodotUtilities;

public static class GlobalTweenFactory
{
    public static Tween Create()
    {
        return ((SceneTree)Engine.GetMainLoop()).CreateTween();
    }

    public static void DisposeProperly(Tween tween)
    {
        tween?.Kill();
    }
}
