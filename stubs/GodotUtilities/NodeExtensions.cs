// Replacement for the GodotUtilities library's [Node] wiring, which no registry here serves.
using System;
using System.Reflection;
using Godot;

namespace GodotUtilities
{
    public class NodeAttribute : Attribute { }

    public static class NodeExtensions
    {
        // Sets each [Node] field to the node's child of the same name.
        public static void WireNodes(this Node node)
        {
            foreach (FieldInfo field in node.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(NodeAttribute))) field.SetValue(node, node.GetNode(field.Name));
            }
        }
    }
}
