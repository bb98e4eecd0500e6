/*
 * Walks Points back and forth as an endless sequence for path followers, and draws the path as
 * editor gizmo lines between its non-null points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PathDefinition : MonoBehaviour
{
	public Transform[] Points;

	public IEnumerator<Transform> GetPathEnumerator()
	{
		if (Points == null || Points.Length < 1)
			yield break;

		var direction = 1;
		var index = 0;
		while(true)
		{
			yield return Points[index];

			if (Points.Length == 1)
				continue;

			// Reverses at either end without repeating the end point: three points yield 0, 1, 2,
			// 1, 0, 1, and so on.
			if (index <= 0)
				direction = 1;
			else if (index >= Points.Length-1)
				direction = -1;

			index = index + direction;
		}
	}

	public void OnDrawGizmos()
	{
		if (Points == null || Points.Length < 2)
			return;

		var points = 
			Points
				.Where(t => t != null)
					.ToList();
		if (points.Count < 2)
			return;

		for (var i = 1; i < points.Count; i++)
			Gizmos.DrawLine(points[i-1].position, points[i].position);
	}

}
