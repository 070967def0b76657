/*
 * A control holding one Frog; GlobalFrogManager keeps them by frog id.
 */
using Godot;

namespace Game.scenes.global.ui.pop_ups.frogs;

public partial class FrogCard : Control
{
    public Frog Frog;
}
