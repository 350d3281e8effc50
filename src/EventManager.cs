/*
 * Buffers mouse and keyboard input from the game window and later replays it to a tree of
 * components rooted at root_. HookEvents attaches the window handlers, which only append EventNode
 * records to buffer_ while the pause depth is zero. DoEvents, called separately, walks the buffer
 * in arrival order, dispatches each record and then empties it. Mouse records go to the deepest
 * visible, enabled component under the pointer, with coordinates converted to that component's
 * client space, while key records are broadcast to every visible, enabled component reachable from
 * the root. mouseOverComponent_ persists between DoEvents calls so that enter and leave
 * notifications can be produced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace QNA
{
    public class EventManager
    {
        /// <summary>
        /// Starts at 1, so input is dropped until Unpause has been called once more than Pause;
        /// nested Pause/Unpause pairs keep recording off until the outermost pair is closed.
        /// </summary>
        private int pauseDepth_ = 1;
        /// <summary>
        /// Component that last received OnMouseEnter, compared against each new hit test to decide
        /// whether to send enter and leave; null while the pointer is over nothing.
        /// </summary>
        private Component mouseOverComponent_;
        private List<EventNode> buffer_ = new List<EventNode>();
        private RootComponent root_;

        public EventManager(RootComponent root)
        {
            root_ = root;
        }

        public void Pause()
        {
            ++ pauseDepth_;
        }

        public void Unpause()
        {
            -- pauseDepth_;
            // Going below zero means more Unpause calls than Pause calls plus the initial depth of
            // 1.
            if (pauseDepth_ < 0)
                throw new Exception();
        }

        /// <summary>
        /// Calling this twice attaches every handler twice, so each input would then be recorded
        /// twice.
        /// </summary>
        public void HookEvents()
        {
            GameWindow wnd = Game.Window;
            wnd.MouseUp    += delegate(object s, MouseEventArgs  e) { Add(EventType.MouseUp,  e); };
            wnd.MouseDown  += delegate(object s, MouseEventArgs  e) { Add(EventType.MouseDown,  e); };
            wnd.MouseMove  += delegate(object s, MouseEventArgs  e) { Add(EventType.MouseMove,  e); };
            wnd.KeyUp      += delegate(object s, KeyEventArgs    e) { Add(EventType.KeyUp,      e); };
            wnd.KeyDown    += delegate(object s, KeyEventArgs    e) { Add(EventType.KeyDown,    e); };
            wnd.KeyPress   += delegate(object s, KeyPressEventArgs e) { Add(EventType.KeyPress,   e); };
        }

        private void Add(EventType type, EventArgs args)
        {
            // Only a depth of exactly zero records; input arriving while paused is discarded
            // rather than queued for later.
            if (pauseDepth_ == 0)
            {
                EventNode node = new EventNode();
                node.Type = type;
                node.Args = args;
                node.Time = Environment.TickCount;
                buffer_.Add(node);
            }
        }

        public void DoEvents()
        {
            // Count is re-read on every pass, so records appended while dispatching are handled in
            // this same call, before the Clear below.
            for (int i = 0; i < buffer_.Count; ++ i)
            {
                EventNode node = buffer_[i];
                switch (node.Type)
                {
                    case EventType.MouseMove:
                    {
                        // The record still holds window coordinates; FindComponentAt returns the
                        // topmost match or null.
                        Component component = FindComponentAt(root_, node.Mea.Location);
                        if (component != mouseOverComponent_)
                        {
                            // The newly hovered component gets OnMouseEnter before the previous
                            // one gets OnMouseLeave.
                            if (component != null)
                                component.OnMouseEnter();
                            if (mouseOverComponent_ != null)
                                mouseOverComponent_.OnMouseLeave();
                            mouseOverComponent_ = component;
                        }
                        // Move is sent only to the hovered component, in its own local
                        // coordinates.
                        if (mouseOverComponent_ != null)
                            mouseOverComponent_.OnMouseMove(LocalizeMea(mouseOverComponent_, node.Mea));
                        break;
                    }
                    case EventType.MouseUp:
                    case EventType.MouseDown:
                    {
                        // Up and down go to whatever is under the pointer at that moment, so a
                        // press and its release can land on different components; with nothing
                        // under the pointer the record is dropped.
                        Component component = FindComponentAt(root_, node.Mea.Location);
                        if (component != null)
                        {
                            MouseEventArgs mea = LocalizeMea(component, node.Mea);
                            if (node.Type == EventType.MouseUp)
                                component.OnMouseUp(mea);
                            else
                                component.OnMouseDown(mea);
                        }
                        break;    
                    }
                    case EventType.KeyUp:
                    case EventType.KeyDown:
                    case EventType.KeyPress:
                    {
                        // Only one of kea and kpea is non-null, matching the record type.
                        KeyEventArgs kea = node.Kea;
                        KeyPressEventArgs kpea = node.Kpea;
                        // Depth-first walk: a parent receives the key before its children,
                        // children are pushed in list order and therefore visited last-first, and
                        // a hidden or disabled component shields its whole subtree.
                        Stack<Component> stack = new Stack<Component>();
                        stack.Push(root_);
                        while (stack.Count > 0)
                        {
                            Component p = stack.Pop();
                            if (p.Enabled && p.Visible)
                            {
                                switch (node.Type)
                                {
                                    case EventType.KeyUp:
                                        p.OnKeyUp(kea);
                                        break;
                                    case EventType.KeyDown:
                                        p.OnKeyDown(kea);
                                        break;
                                    case EventType.KeyPress:
                                        p.OnKeyPress(kpea);
                                        break;
                                }

                                foreach (Component c in p.Children)
                                    stack.Push(c);
                            }
                        }
                        break; 
                    }
                    default:
                        // Reached for any EventType not listed above; HookEvents only produces the
                        // six handled kinds.
                        throw new Exception("アフォなプログラマでごめんなさい");
                }
            }
            buffer_.Clear();
        }

        /// <summary>
        /// Recursive hit test: children are tried from last to first before the component itself,
        /// so a later sibling or any descendant wins over an overlapping earlier sibling or the
        /// parent. Example: if the root has children A and B and the point lies in both, B's
        /// subtree is searched first and B or its deepest hit is returned. A hidden or disabled
        /// component hides its whole subtree.
        /// </summary>
        private Component FindComponentAt(Component c, PointF pt)
        {
            if (!c.Visible || !c.Enabled)
                return null;

            for (int i = c.Children.Count - 1; i >= 0; --i)
            {
                Component q = FindComponentAt(c.Children[i], pt);
                if (q != null)
                    return q;
            }

            // Containment is tested in the component's own client coordinates.
            if (c.Contains(c.PointToClient(pt)))
                return c;

            return null;
        }

        /// <summary>
        /// Builds a new MouseEventArgs with the converted point truncated to ints; button, click
        /// count and wheel delta are copied unchanged.
        /// </summary>
        private MouseEventArgs LocalizeMea(Component c, MouseEventArgs mea)
        {
            PointF localized = c.PointToClient(mea.Location);
            return new MouseEventArgs(mea.Button, mea.Clicks, (int)localized.X, (int)localized.Y, mea.Delta);
        }


        /// <summary>
        /// Discards pending records without dispatching them; the hover state in
        /// mouseOverComponent_ is kept.
        /// </summary>
        public void Clear()
        {
            buffer_.Clear();
        }
    }
    
    /// <summary>
    /// One buffered input: its kind, the window's original event args and the TickCount at capture.
    /// </summary>
    class EventNode
    {
        internal EventType Type;
        internal EventArgs Args;
        internal Int32 Time;

        /// <summary>
        /// Mea, Kea and Kpea are typed views of Args, each null when Args is of another type.
        /// </summary>
        internal MouseEventArgs Mea
        {
            get { return Args as MouseEventArgs; }
        }

        internal KeyEventArgs Kea
        {
            get { return Args as KeyEventArgs; }
        }

        internal KeyPressEventArgs Kpea
        {
            get { return Args as KeyPressEventArgs; }
        }
    }
}
