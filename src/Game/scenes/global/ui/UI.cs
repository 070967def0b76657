/*
 * On _Ready registers itself as GlobalCurrentRunManager.UI; adds a colored particle node at the
 * mouse.
 */
using Godot;

namespace Game.scenes.global.ui;

public partial class UI : Control
{
    public override void _Ready()
    {
        GlobalCurrentRunManager.UI = this;
    }

    public void SpawnClickExplosionAtMouse(Color color)
    {
        AddChild(new CpuParticles2D { Color = color, Position = GetGlobalMousePosition() });
    }
}
