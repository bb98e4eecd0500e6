/*
 * Holds a single per-object gathering time value for other code to read.
 */
using UnityEngine;

public class MaterialAttribute : MonoBehaviour
{
    public float GatheringTime;
}
