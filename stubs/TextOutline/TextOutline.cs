// Small working replacement for the TextOutline script (outside code, written from how src calls it):
// SetShadow builds eight outline copies of its TextMesh around it, DestroyChild removes them.
using UnityEngine;

public class TextOutline : MonoBehaviour
{
	public float pixelSize = 1f;
	public Color outlineColor = new Color(0, 0, 0);
	public bool isShow = true;

	public void SetShadow()
	{
		DestroyChild();
		TextMesh main = GetComponent<TextMesh>();
		if (main == null || !isShow) return;
		for (int i = 0; i < 8; i++)
		{
			var copy = new GameObject("outline", typeof(TextMesh));
			copy.transform.SetParent(transform, false);
			float angle = i * Mathf.PI / 4f;
			copy.transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 1f) * pixelSize * 0.01f;
			TextMesh t = copy.GetComponent<TextMesh>();
			t.text = main.text;
			t.fontSize = main.fontSize;
			t.color = outlineColor;
		}
	}

	public void DestroyChild()
	{
		foreach (Transform child in transform)
			if (child.name == "outline") DestroyImmediate(child.gameObject);
	}
}
