// Stand-in for what Godot's source generator emits for each [Signal] delegate of the pop-ups.
namespace Game.scenes.global.ui
{
    public partial class SellFrogsPopup
    {
        public class SignalName { public const string Closed = "Closed"; }
    }
}

namespace Game.scenes.global.ui.pop_ups.froggy_mode
{
    public partial class FroggyModePopup
    {
        public class SignalName { public const string Closed = "Closed"; }
    }
}
