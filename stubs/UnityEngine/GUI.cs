// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. OnGUI is never called here, so nothing is
// drawn.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Box(Rect position, string text) { }
	}
}
