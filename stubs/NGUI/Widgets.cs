// Small working replacement for NGUI's widgets (outside code, written from how src calls it): labels and
// sprites keep their text, sprite and colour; UIGrid lays its children out by cellHeight; UIPanel keeps
// its clip offset; TypewriterEffect reveals its label over time.
using UnityEngine;

public class UIFont : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
	public int depth;
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
}

public class UISlider : MonoBehaviour
{
	public float value = 1f;
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool hideInactive = true;

	/// <summary>Stacks the (active) children downwards, one cellHeight apart.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (hideInactive && !child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -cellHeight * i++, child.localPosition.z);
		}
	}
}

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	UILabel label;
	string fullText;
	float shown;
	bool active, reset;

	public bool isActive { get { return active; } }

	void OnEnable() { ResetToBeginning(); }

	/// <summary>Starts over: the writer's next run reveals the label's text, as it stands then, from its first character.</summary>
	public void ResetToBeginning()
	{
		active = true;
		reset = true;
	}

	/// <summary>Shows the whole text at once.</summary>
	public void Finish()
	{
		if (!active) return;
		active = false;
		if (!reset) label.text = fullText;
		reset = false;
	}

	void Update()
	{
		if (!active) return;
		if (reset || label.text != fullText.Substring(0, Mathf.Min((int)shown, fullText.Length)))
		{
			label = GetComponent<UILabel>();
			fullText = label.text;
			shown = 0f;
			reset = false;
		}
		shown += charsPerSecond * Time.unscaledDeltaTime;
		label.text = fullText.Substring(0, Mathf.Min((int)shown, fullText.Length));
		if ((int)shown >= fullText.Length) active = false;
	}
}
