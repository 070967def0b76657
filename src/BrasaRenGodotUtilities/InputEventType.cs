/*
 * A typed input action name; Back names the ui_cancel action.
 */
namespace BrasaRenGodotUtilities;

public record InputEventType(string Value)
{
    public static readonly InputEventType Back = new("ui_cancel");
}
