/*
 * Contract for objects that GlobalInputManager passes unhandled input events to.
 */
using Godot;

namespace BrasaRenGodotUtilities;

public interface IInputHandler
{
    void HandleInputEvent(InputEvent input);
}
