// Stand-in for the Godot engine's canvas items, controls, colour, particles and audio: only the
// members that the project calls. Nothing is laid out, drawn or played.
using System;

namespace Godot
{
    public struct Color
    {
        public float R, G, B, A;

        public Color(float r, float g, float b, float a = 1) => (R, G, B, A) = (r, g, b, a);

        /// <summary>
        /// Reads only three hex pairs, so alpha stays 1, unlike Godot, which also reads #RRGGBBAA
        /// and color names.
        /// </summary>
        public Color(string rgba) : this(0, 0, 0)
        {
            float Channel(int index) => Convert.ToInt32(rgba.TrimStart('#').Substring(index, 2), 16) / 255f;
            (R, G, B) = (Channel(0), Channel(2), Channel(4));
        }

        public static Color operator *(Color color, float scale) =>
            new Color(color.R * scale, color.G * scale, color.B * scale, color.A * scale);
    }

    public struct Vector2
    {
        public float X, Y;
    }

    public class CanvasItem : Node
    {
        public bool Visible = true;
        public Color Modulate = new Color(1, 1, 1);

        /// <summary>
        /// Always the zero vector here; Godot returns the real mouse position.
        /// </summary>
        public Vector2 GetGlobalMousePosition() => new Vector2();

        internal override void Set(string property, object value)
        {
            if (property == "modulate") Modulate = (Color)value;
        }
    }

    public class Node2D : CanvasItem
    {
        public Vector2 Position;
    }

    public class CpuParticles2D : Node2D
    {
        public Color Color;
    }

    public class Control : CanvasItem
    {
        public void AddThemeConstantOverride(string name, int constant) { }
    }

    public class MarginContainer : Control { }
    public class PanelContainer : Control { }
    public class VBoxContainer : Control { }

    public class RichTextLabel : Control
    {
        public string Text = "";
    }

    public class ProgressBar : Control
    {
        public double MaxValue = 100, Value;
    }

    public class BaseButton : Control
    {
        public class SignalName { public const string ButtonUp = "button_up"; }
        public bool Disabled;

        public event Action ButtonUp
        {
            add => On(SignalName.ButtonUp, value);
            remove => Off(SignalName.ButtonUp, value);
        }
    }

    public class Button : BaseButton { }

    public class AudioStreamPlayer : Node
    {
        public void Play() { }
    }
}
