using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the symbol drawn for an ultimate spell. It sits on the drawing overlay that
/// ControlDrawMagic drives: while the draw phase is open it records the pointer path as long as
/// the button is held, and on release compares the stroke with the template of the spell being
/// cast. A match completes the cast; a miss lets the player draw again until WaitDrawSpell runs
/// out. Strokes and templates are resampled to the same number of points and normalised to their
/// centre and size, so where and how large the symbol is drawn does not matter.
/// </summary>
public class DrawGesture : MonoBehaviour {

	[System.Serializable]
	public class Symbol
	{
		public string symbolName;
		public List<Vector2> points;
	}

	/// <summary>
	/// One template per ultimate spell, named as the spell; loaded from the data prefab when the
	/// overlay holds none.
	/// </summary>
	public List<Symbol> symbols;
	public int samplePoints = 32;
	/// <summary>
	/// Largest mean distance between matching points, in units of the symbol's size.
	/// </summary>
	public float matchDistance = 0.2f;
	public float castDelay = 1f;

	List<Vector2> stroke = new List<Vector2>();

	void Awake()
	{
		if(symbols.Count == 0)
		{
			symbols = Resources.Load<DrawGesture>("Data/Gesture Symbols").symbols;
		}
	}

	void Update()
	{
		if(Casting.Instance == null)
			return;
		// The draw phase is over once the gesture is no longer awaited.
		if(!VariableStatic.waitDrawGesture)
		{
			Casting.Instance.drawSpell = false;
		}
		if(!Casting.Instance.drawSpell || Casting.Instance.drawSuccess)
		{
			stroke.Clear();
			return;
		}

		if(Input.GetMouseButton(0))
		{
			stroke.Add(Input.mousePosition);
		}
		else if(stroke.Count > 0)
		{
			string spellName = DataMagic.Instance.activeMagic[Casting.Instance.indexActive].magicName;
			if(Match(stroke, FindSymbol(spellName)))
			{
				Success(spellName);
			}
			stroke.Clear();
		}
	}

	List<Vector2> FindSymbol(string _name)
	{
		for(int i=0; i<symbols.Count; i++)
		{
			if(symbols[i].symbolName == _name)
			{
				return symbols[i].points;
			}
		}
		return null;
	}

	/// <summary>
	/// The existing success lines: the symbol animates, the draw timer is told the draw
	/// succeeded, the pose and name follow after castDelay and the overlay hides with them.
	/// </summary>
	void Success(string _spellName)
	{
		Casting.Instance.drawSuccess = true;
		Casting.Instance.drawSpell = false;
		Casting.Instance.CancelWaitDrawSpell();
		ControlDrawMagic.Instance.PlaySymbolAnim(_spellName);
		Casting.Instance.InvokeCastSpecial(castDelay);
		ControlDrawMagic.Instance.InvokeHideAll(castDelay);
	}

	bool Match(List<Vector2> _stroke, List<Vector2> _template)
	{
		if(_template == null || _stroke.Count < 2)
			return false;

		List<Vector2> a = Normalise(Resample(_stroke));
		List<Vector2> b = Normalise(Resample(_template));
		float total = 0f;
		for(int i=0; i<samplePoints; i++)
		{
			total += Vector2.Distance(a[i], b[i]);
		}
		return total / samplePoints <= matchDistance;
	}

	// Points spaced evenly along the path.
	List<Vector2> Resample(List<Vector2> path)
	{
		float length = 0f;
		for(int i=1; i<path.Count; i++)
		{
			length += Vector2.Distance(path[i-1], path[i]);
		}
		float step = length / (samplePoints - 1);
		List<Vector2> points = new List<Vector2>(path);
		List<Vector2> result = new List<Vector2>();
		result.Add(points[0]);
		float walked = 0f;
		for(int i=1; i<points.Count && result.Count < samplePoints; i++)
		{
			float d = Vector2.Distance(points[i-1], points[i]);
			if(d > 0f && walked + d >= step)
			{
				Vector2 q = points[i-1] + (points[i] - points[i-1]) * ((step - walked) / d);
				result.Add(q);
				// The new point starts the next piece of the path.
				points.Insert(i, q);
				walked = 0f;
			}
			else
			{
				walked += d;
			}
		}
		while(result.Count < samplePoints)
		{
			result.Add(points[points.Count - 1]);
		}
		return result;
	}

	// Centred on the mean point and scaled by the larger side of the bounding box.
	List<Vector2> Normalise(List<Vector2> points)
	{
		Vector2 centre = Vector2.zero;
		Vector2 min = points[0];
		Vector2 max = points[0];
		for(int i=0; i<points.Count; i++)
		{
			centre += points[i];
			min = new Vector2(Mathf.Min(min.x, points[i].x), Mathf.Min(min.y, points[i].y));
			max = new Vector2(Mathf.Max(max.x, points[i].x), Mathf.Max(max.y, points[i].y));
		}
		centre /= points.Count;
		float size = Mathf.Max(max.x - min.x, max.y - min.y);
		if(size <= 0f)
		{
			size = 1f;
		}
		List<Vector2> result = new List<Vector2>();
		for(int i=0; i<points.Count; i++)
		{
			result.Add((points[i] - centre) / size);
		}
		return result;
	}
}
