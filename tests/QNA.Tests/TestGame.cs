using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QNA.Tests
{
    /// <summary>
    /// Starts the game's own Game.Initialize once, from the folder that holds Content/, and drives
    /// screens as Game.Run does: the timer, Update and Render each frame, with input delivered
    /// through the window.
    /// </summary>
    static class TestGame
    {
        static bool started_;

        public static void Start()
        {
            if (started_)
                return;
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            if (!new Game().Initialize())
                throw new Exception("Game.Initialize failed");
            Game.Timer.SpeedRate = 20;
            Game.Timer.Start();
            started_ = true;
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after 300 seconds of game time.
        /// </summary>
        public static void RunUntil(Screen screen, Func<bool> condition)
        {
            float limit = Game.Timer.Current.Total + 300;
            while (!condition())
            {
                Assert.True(Game.Timer.Current.Total < limit, "condition not reached");
                Frame(screen);
            }
        }

        /// <summary>
        /// What the last frame's Update returned.
        /// </summary>
        public static int Last;

        public static void Frame(Screen screen)
        {
            Thread.Sleep(2);
            Game.Timer.Update();
            Last = screen.Update();
            screen.Render();
        }

        /// <summary>
        /// A left click at the centre of the component, as the window delivers it, then one frame.
        /// </summary>
        public static void Click(Screen screen, Component c)
        {
            var p = c.AbsoluteBounds;
            var e = new MouseEventArgs(MouseButtons.Left, 1, (int)(p.X + p.Width / 2), (int)(p.Y + p.Height / 2), 0);
            Raise("OnMouseMove", e);
            Raise("OnMouseDown", e);
            Raise("OnMouseUp", e);
            Frame(screen);
        }

        public static void Key(Screen screen, Keys key)
        {
            Raise("OnKeyDown", new KeyEventArgs(key));
            Raise("OnKeyUp", new KeyEventArgs(key));
            Frame(screen);
        }

        public static void Type(Screen screen, string text)
        {
            foreach (char ch in text)
                Raise("OnKeyPress", new KeyPressEventArgs(ch));
            Frame(screen);
        }

        public static void Raise(string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(Game.Window, new object[] { e });
        }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// Every component of type T under the screen's root (or under the given component).
        /// </summary>
        public static List<T> Find<T>(object screenOrComponent) where T : Component
        {
            var root = screenOrComponent as Component ?? Field<Component>(screenOrComponent, "root_");
            var found = new List<T>();
            var stack = new Stack<Component>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var c = stack.Pop();
                if (c is T)
                    found.Add((T)c);
                foreach (var child in c.Children)
                    stack.Push(child);
            }
            return found;
        }

        /// <summary>
        /// A quiz file with the given lines, loaded as the game loads one.
        /// </summary>
        public static IQuizSheet Sheet(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines, FileSheet.Encoding);
            return FileSheet.Load(path);
        }

        public static string SheetPath(IQuizSheet sheet)
        {
            return Field<string>(sheet, "path_");
        }
    }
}
