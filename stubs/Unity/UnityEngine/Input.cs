// Stand-in for the Unity engine: Input (mouse button 0, one touch and the keys held, from the state the host sets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public sealed class Input
    {
        // Raw state, as last set by the host.
        private static Vector2 s_RawPosition;
        private static bool s_RawDown;
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        // A press released again before the next frame still counts for one frame.
        private static bool s_PressLatched;

        // State seen by the scripts during the current frame.
        private static Vector2 s_Position;
        private static Vector2 s_LastPosition;
        private static bool s_Down, s_DownEdge, s_UpEdge;
        private static Touch s_Touch;
        private static int s_TouchCount;

        public static Vector3 mousePosition { get { return new Vector3(s_Position.x, s_Position.y, 0f); } }
        public static int touchCount { get { return s_TouchCount; } }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, whereas Unity
        /// reports the right and middle mouse buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_DownEdge; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_UpEdge; }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_TouchCount) throw new ArgumentException("Index out of bounds.");
            return s_Touch;
        }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }

        internal static void SetPointer(Vector2 position, bool down)
        {
            if (down && !s_RawDown) s_PressLatched = true;
            s_RawPosition = position;
            s_RawDown = down;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        // Start of a frame: the edges are the changes since the previous frame.
        internal static void BeginFrame()
        {
            bool was = s_Down;
            s_Down = s_RawDown || (s_PressLatched && !was);
            s_PressLatched = false;
            s_DownEdge = s_Down && !was;
            s_UpEdge = !s_Down && was;
            s_Position = s_RawPosition;
            Vector2 delta = s_DownEdge ? Vector2.zero : s_Position - s_LastPosition;
            s_LastPosition = s_Position;
            if (s_DownEdge || s_Down || s_UpEdge)
            {
                TouchPhase phase = s_DownEdge ? TouchPhase.Began
                    : s_UpEdge ? TouchPhase.Ended
                    : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                // The one pointer feeds both mouse button 0 and a single touch with fingerId 0, so
                // touchCount is never above 1 here, unlike Unity, which reports each finger as its
                // own touch.
                s_Touch = new Touch { fingerId = 0, position = s_Position, deltaPosition = delta, phase = phase };
                s_TouchCount = 1;
            }
            else s_TouchCount = 0;
        }

        internal static void Reset()
        {
            s_RawPosition = s_Position = s_LastPosition = Vector2.zero;
            s_RawDown = s_Down = s_DownEdge = s_UpEdge = s_PressLatched = false;
            s_TouchCount = 0;
            s_Keys.Clear();
        }
    }
}
