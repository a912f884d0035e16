// Stand-in for UnityEngine (see README.md): a 1920x1080 screen, the cursor and GUI labels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class GUI
    {
        /// <summary>The last label drawn (nothing is rendered).</summary>
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text) { lastLabel = text; }
    }
}
