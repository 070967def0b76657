/*
 * Keeps one shared player for the sold sound; PlaySold needs this node's _Ready to have run.
 */
using Godot;

namespace Game.scenes.global;

public partial class GlobalSoundManager : Node
{
    private static AudioStreamPlayer SoldPlayer;

    public override void _Ready()
    {
        SoldPlayer = new AudioStreamPlayer();
        AddChild(SoldPlayer);
    }

    public static void PlaySold()
    {
        SoldPlayer.Play();
    }
}
