using Godot;

namespace BrasaRenGodotUtilities;

/// <summary>
/// Autoload that hands every unhandled input event to the current input handler.
/// </summary>
public partial class GlobalInputManager : Node
{
    public static IInputHandler InputHandler { get; private set; }

    public static void SetInputHandler(IInputHandler inputHandler)
    {
        InputHandler = inputHandler;
    }

    public override void _UnhandledInput(InputEvent @event)
    {
        InputHandler?.HandleInputEvent(@event);
    }
}
