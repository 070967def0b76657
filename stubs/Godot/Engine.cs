// Stand-in for the Godot engine's core (objects, nodes, scene tree, signals, tweens, input and
// resources): only the members that the project calls. The example and the tests step its
// frames with SceneTree.Step in the engine's place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GodotUtilities;

namespace Godot
{
    public class SignalAttribute : Attribute { }

    public class Callable
    {
        internal Action Action;
        public static Callable From(Action action) => new Callable { Action = action };
    }

    public class GodotObject
    {
        private readonly Dictionary<string, Action> Signals = new();
        internal bool Freed;

        public static bool IsInstanceValid(GodotObject instance) => instance != null && !instance.Freed;
        public void Connect(string signal, Callable callable) => On(signal, callable.Action);
        public void EmitSignal(string signal) => Signals.GetValueOrDefault(signal)?.Invoke();
        public SignalAwaiter ToSignal(GodotObject source, string signal) => new SignalAwaiter(source, signal);
        internal void On(string signal, Action action) => Signals[signal] = Signals.GetValueOrDefault(signal) + action;
        internal void Off(string signal, Action action) => Signals[signal] -= action;
        internal virtual void Set(string property, object value) { }
    }

    public class SignalAwaiter : INotifyCompletion
    {
        private Action Continuation;
        public bool IsCompleted => false;

        internal SignalAwaiter(GodotObject source, string signal)
        {
            Action fired = null;
            fired = () =>
            {
                source.Off(signal, fired);
                Continuation();
            };
            source.On(signal, fired);
        }

        public SignalAwaiter GetAwaiter() => this;
        public void OnCompleted(Action continuation) => Continuation = continuation;
        public void GetResult() { }
    }

    public class Node : GodotObject
    {
        public const long NotificationExitTree = 11, NotificationSceneInstantiated = 20;
        public string Name;
        private readonly List<Node> Children = new();
        private Node Parent;
        private SceneTree Tree;
        private bool IsReady;

        public virtual void _Notification(int what) { }
        public virtual void _Ready() { }
        public virtual void _Process(double delta) { }
        public virtual void _UnhandledInput(InputEvent @event) { }
        public SceneTree GetTree() => Tree;
        public List<Node> GetChildren() => Children.ToList();
        /// <summary>
        /// Finds only a direct child by exact name and gives null if there is none, unlike Godot,
        /// which follows full node paths and reports an error for a missing node.
        /// </summary>
        public Node GetNode(string path) => Children.Find(child => child.Name == path);
        public void QueueFree() => Engine.GetMainLoop().DeleteQueue.Add(this);

        /// <summary>
        /// Makes no check for a node that already has a parent, which Godot refuses with an error.
        /// </summary>
        public void AddChild(Node node)
        {
            node.Parent = this;
            Children.Add(node);
            if (Tree != null) node.Enter(Tree);
        }

        internal IEnumerable<Node> Subtree() => Children.ToList().SelectMany(child => child.Subtree()).Prepend(this);

        internal void Enter(SceneTree tree)
        {
            Tree = tree;
            Children.ToList().ForEach(child => child.Enter(tree));
            if (!IsReady) _Ready();
            IsReady = true;
        }

        internal void Free()
        {
            Parent?.Children.Remove(this);
            foreach (Node node in Subtree().Reverse().Where(node => !node.Freed))
            {
                if (node.Tree != null) node._Notification((int)NotificationExitTree);
                node.Tree = null;
                node.Freed = true;
            }
        }
    }

    public static class Engine
    {
        internal static SceneTree MainLoop;
        public static SceneTree GetMainLoop() => MainLoop;
    }

    public class SceneTree : GodotObject
    {
        public class SignalName { public const string ProcessFrame = "process_frame"; }
        public Node Root { get; } = new Node();
        internal readonly List<Node> DeleteQueue = new();
        private readonly List<Tween> Tweens = new();

        public SceneTree()
        {
            Engine.MainLoop = this;
            Root.Enter(this);
        }

        public Tween CreateTween()
        {
            Tweens.Add(new Tween());
            return Tweens[^1];
        }

        // One frame in Godot 4's order: process_frame, _Process, the queued frees, then tweens.
        public void Step(double delta)
        {
            EmitSignal(SignalName.ProcessFrame);
            Root.Subtree().ToList().ForEach(node => node._Process(delta));
            List<Node> freed = DeleteQueue.ToList();
            DeleteQueue.Clear();
            freed.ForEach(node => node.Free());
            Tweens.ToList().Where(tween => !tween.Step(delta)).ToList().ForEach(tween => Tweens.Remove(tween));
            Input.Released = null;
        }
    }

    public class PropertyTweener
    {
        internal double Duration;
        internal Action Finish;
        /// <summary>
        /// Returns the tweener unchanged and ignores the transition, unlike Godot, where it sets
        /// the easing curve.
        /// </summary>
        public PropertyTweener SetTrans(Tween.TransitionType trans) => this;
    }

    public class Tween : GodotObject
    {
        public enum TransitionType { Quart = 3 }
        private readonly List<List<PropertyTweener>> Steps = new();
        private bool Parallel, Killed;
        private double Elapsed;

        public Tween SetParallel(bool parallel = true)
        {
            Parallel = parallel;
            return this;
        }

        public PropertyTweener TweenProperty(GodotObject @object, string property, object finalVal, double duration) =>
            Append(new PropertyTweener { Duration = duration, Finish = () => @object.Set(property, finalVal) });

        public void TweenCallback(Callable callback) => Append(new PropertyTweener { Finish = callback.Action });
        public void Kill() => Killed = true;

        private PropertyTweener Append(PropertyTweener tweener)
        {
            if (!Parallel || Steps.Count == 0) Steps.Add(new());
            Steps[^1].Add(tweener);
            return tweener;
        }

        // A step ends when all of its tweeners have; each property takes its final value then.
        internal bool Step(double delta)
        {
            Elapsed += delta;
            while (!Killed && Steps.Count > 0)
            {
                foreach (PropertyTweener tweener in Steps[0].Where(tweener => tweener.Duration <= Elapsed).ToList())
                {
                    Steps[0].Remove(tweener);
                    if (!Killed) tweener.Finish();
                }
                if (Steps[0].Count > 0) return !Killed;
                Steps.RemoveAt(0);
                Elapsed = 0;
            }
            return false;
        }
    }

    public class InputEvent : GodotObject { }

    public class InputEventAction : InputEvent
    {
        public string Action;
        public bool Pressed;
    }

    public static class Input
    {
        internal static string Released;

        public static bool IsActionJustReleased(string action) => Released == action;

        /// <summary>
        /// Calls every node's _UnhandledInput at once, last in tree order first, with no handled
        /// flag; Godot runs _Input and _ShortcutInput first and stops once an event is handled.
        /// </summary>
        public static void ParseInputEvent(InputEvent inputEvent)
        {
            if (inputEvent is InputEventAction { Pressed: false } action) Released = action.Action;
            Engine.GetMainLoop().Root.Subtree().Reverse().ToList().ForEach(node => node._UnhandledInput(inputEvent));
        }
    }

    public class PackedScene
    {
        // Plays the scene: a child of the field's type and name for each [Node] field of T.
        public T Instantiate<T>() where T : Node, new()
        {
            T node = new T();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(field => field.IsDefined(typeof(NodeAttribute))))
            {
                Node child = (Node)Activator.CreateInstance(field.FieldType);
                child.Name = field.Name;
                node.AddChild(child);
            }
            node._Notification((int)Node.NotificationSceneInstantiated);
            return node;
        }
    }

    public static class ResourceLoader
    {
        /// <summary>
        /// Ignores the path and returns a new empty T, unlike Godot, which loads the resource
        /// stored at that path.
        /// </summary>
        public static T Load<T>(string path) where T : new() => new T();
    }

    // res:// is the build's output folder.
    public class FileAccess
    {
        public static string GetFileAsString(string path) =>
            System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, path.Replace("res://", "")));
    }
}

namespace Godot.Collections { }
