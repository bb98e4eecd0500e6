/*
 * Keeps a list of bound colliders and returns the first one whose GameObject name matches exactly,
 * or null if none does.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndexLevelBound : MonoBehaviour
{
	public List<BoundLimit> boundLimit;
    
    [System.Serializable]
    public class BoundLimit
    {
        public BoxCollider2D bound;
    }
    
	public BoxCollider2D FindBound(string _name)
    {
        for(int i = 0; i < boundLimit.Count; i++)
        {
            if(_name == boundLimit[i].bound.name)
            {
                return boundLimit[i].bound;
            }
        }
        return null;
    }
}
