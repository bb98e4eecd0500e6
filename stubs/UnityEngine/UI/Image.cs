// Stand-in for UnityEngine.UI.Image (not Unity itself): keeps the sprite and colour a script sets.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}
}
