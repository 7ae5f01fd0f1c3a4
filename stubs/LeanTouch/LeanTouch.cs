// Stand-in for Lean Touch: GuiInUse is true while the current press came through the GUI (a
// `click` on a button in the engine stand-in's command reader).
namespace Lean.Touch
{
    public static class LeanTouch
    {
        public static bool GuiInUse { get { return UnityEngine.Input.overGui; } }
    }
}
