// Stand-in for the Unity engine's immediate GUI: every Box and Button of a frame is recorded for the
// host to show, and a Button answers the host's click of that frame.
using System.Collections.Generic;

namespace UnityEngine {

    public class GUIStyle {
        public string name;
        public int fontSize;
    }

    public class GUISkin : Object {
        public GUIStyle box;
        public GUIStyle[] customStyles;
    }

    public class GUICall {
        public string kind;
        public Rect rect;
        public string content;
        public GUIStyle style;
    }

    public static class GUI {
        public static List<GUICall> calls = new List<GUICall>();
        /// <summary>
        /// The host's click of this frame, in GUI points (origin at the top left); the first button
        /// that holds it takes it.
        /// </summary>
        public static Vector2? click;

        private static void record(string kind, Rect position, string content, GUIStyle style) {
            calls.Add(new GUICall { kind = kind, rect = position, content = content, style = style });
        }

        public static void Box(Rect position, string text, GUIStyle style) {
            record("box", position, text, style);
        }

        public static void Box(Rect position, Texture image, GUIStyle style) {
            record("image", position, image == null ? null : image.name, style);
        }

        public static bool Button(Rect position, string text, GUIStyle style) {
            record("button", position, text, style);
            if (click.HasValue && position.contains(click.Value)) {
                click = null;
                return true;
            }
            return false;
        }
    }
}
