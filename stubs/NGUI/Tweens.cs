// Small working replacement for NGUI's tweens (outside code, written from how src calls them): a tween
// moves its value from `from` to `to` over `duration` seconds when played forward, and back in reverse.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f, delay;
	public bool ignoreTimeScale = true;
	float factor, started;
	int direction = 1;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); Sample(factor); } }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		started = 0f;
		enabled = true;
	}
	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0f : 1f;
		Sample(factor);
	}

	/// <summary>
	/// Each run plays once and stops at its end. NGUI's UITweener also offers Loop and PingPong
	/// styles, an animation curve and onFinished callbacks; this stub has none of them.
	/// </summary>
	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (started < delay) { started += dt; return; }
		factor = Mathf.Clamp01(factor + direction * (duration > 0f ? dt / duration : 1f));
		Sample(factor);
		if (direction > 0 ? factor >= 1f : factor <= 0f) enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}
	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}
	protected override void Sample(float f) { value = Color.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void Sample(float f) { value = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}
