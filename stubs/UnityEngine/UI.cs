// Stand-in for the Unity engine (UnityEngine.UI): the 4.6 UI namespace. Scripts import it but use none of its
// controls, so it holds only the text control, empty.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { }
}
