/*
 * Fades a full-screen overlay through one shared TweenAlpha. Both methods overwrite its from, to
 * and duration before playing forward or in reverse, so the latest call's settings win.
 */
using UnityEngine;

public class ControlBlackScreen : MonoBehaviour
{
	
	public static ControlBlackScreen Instance;
	
	public TweenAlpha _alpha;
	// Use this for initialization
	
	void Awake ()
	{
		Instance = this;
	}


	public void SettingFade (float _from, float _to, float _duration)
	{
		_alpha.from = _from;
		_alpha.to = _to;
		_alpha.duration = _duration;
		
		_alpha.PlayForward ();
	}
	
	public void SettingFadeReverse (float _from, float _to, float _duration)
	{
		_alpha.from = _from;
		_alpha.to = _to;
		_alpha.duration = _duration;
		
		_alpha.PlayReverse ();
	}
}
