/*
 * Grows an object upward by stretching its y scale at speed per second until it reaches maxY. With
 * fixIceWall set, each frame it also casts rays up and down from half its y scale above its
 * position. On any Player or Enemy hit it sets icewallFix and times it off after 0.3 seconds.
 */
using UnityEngine;

public class LerpScale : MonoBehaviour {
	public bool fixIceWall;

	public float speed;
	public float maxY;
	float yUp;

	public float ViewDistance;

	void Update () {
		yUp += Time.deltaTime*speed;
		// The test uses the scale from before this frame's step, so the final scale can pass maxY
		// by up to one step; x and z are forced to 1.
		if(transform.localScale.y < maxY){
			transform.localScale = new Vector3(1,yUp,1);
		}
		if(fixIceWall){
			RaycastHit2D _hit;
			Vector2 raycastOrigin = new Vector2(transform.position.x,transform.position.y + transform.localScale.y/2);
			_hit = CorgiTools.CorgiRayCast(raycastOrigin,Vector2.up,ViewDistance,1<<LayerMask.NameToLayer("Player"),true,Color.gray);
			if (_hit){
				_hit.collider.gameObject.GetComponent<CorgiController>().icewallFix = true;
				_hit.collider.gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(0.3f);
			}

			raycastOrigin = new Vector2(transform.position.x,transform.position.y + transform.localScale.y/2);
			_hit = CorgiTools.CorgiRayCast(raycastOrigin,-Vector2.up,ViewDistance,1<<LayerMask.NameToLayer("Player"),true,Color.gray);
			if (_hit){
				_hit.collider.gameObject.GetComponent<CorgiController>().icewallFix = true;
				_hit.collider.gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(0.3f);
			}

			RaycastHit2D _hit2;
			raycastOrigin = new Vector2(transform.position.x,transform.position.y + transform.localScale.y/2);
			// Enemy hits are used only when the collider has a CorgiController; colliders without
			// one are skipped.
			_hit2 = CorgiTools.CorgiRayCast(raycastOrigin,-Vector2.up,ViewDistance,1<<LayerMask.NameToLayer("Enemy"),true,Color.gray);
			if (_hit2){
				if(_hit2.collider.gameObject.GetComponent<CorgiController>() != null){
					_hit2.collider.gameObject.GetComponent<CorgiController>().icewallFix = true;
					_hit2.collider.gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(0.3f);
				}
			}
			_hit2 = CorgiTools.CorgiRayCast(raycastOrigin,Vector2.up,ViewDistance,1<<LayerMask.NameToLayer("Enemy"),true,Color.gray);
			if (_hit2){
				if(_hit2.collider.gameObject.GetComponent<CorgiController>() != null){
					_hit2.collider.gameObject.GetComponent<CorgiController>().icewallFix = true;
					_hit2.collider.gameObject.GetComponent<CorgiController>().CountTurnOffIceFix(0.3f);
				}
			}
		}
	}
}
