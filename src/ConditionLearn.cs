/*
 * Lists seven learn conditions: levels one to five and two special ones.
 */
using UnityEngine;

public enum ConditionLearn
{
	Lv1,
	Lv2,
	Lv3,
	Lv4,
	Lv5,
	Special1,
	Special2,
}
