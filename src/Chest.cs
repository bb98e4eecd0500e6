/*
 * A chest that opens on its first hit. The hit plays a generic hit effect plus an optional named
 * one at the attacker, sets isOpen, disables the CircleCollider2D and destroys the object half a
 * second later. Meanwhile Update copies isOpen into the Animator's Open flag every frame.
 */
using UnityEngine;

public class Chest : MonoBehaviour, CanTakeDamage {


    public bool isOpen;

    Animator _animator;

	// Use this for initialization
	void Start () {
        _animator = GetComponent<Animator>(); 
	}
	
	// Update is called once per frame
	void Update () {

        if (_animator != null) {
            _animator.SetBool("Open", isOpen);
        }
	}

    public void TakeDamage(int heroAt, GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack) {

        // Later hits on an open chest return here, so the effects play and destruction is
        // scheduled only once.
        if (isOpen == true) { return; }

        EffectManager.Instance.PlayingEffect("HitEffect", instigator.transform.position);
        if (hitEffect != string.Empty) {
            EffectManager.Instance.PlayingEffect(hitEffect, instigator.transform.position);
        }


        isOpen = true;
       
        GetComponent<CircleCollider2D>().enabled = false;

        Destroy(gameObject, 0.5f);
    }


    public void DropItem() {
        GetComponent<ItemDrop>().SetItemDrop();
    }

    public void EffectChest() {
        EffectManager.Instance.PlayingEffect("OpenChest", transform.position);
    }
}
