using Game.data;
using Godot;

namespace Game.scenes.global;

public partial class Frog : Node2D
{
    public FrogSaveData FrogSaveData;
    // Set while the player controls the frog, else null.
    public Node FrogControlComponent;

    public void ReleaseControl()
    {
        FrogControlComponent.QueueFree();
        FrogControlComponent = null;
    }
}
