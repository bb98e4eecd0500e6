/*
 * A dropped pickup. On Start it picks its icon from DataItem or DataMaterial by itemName, pops
 * upward with a random sideways push and expires after destroyTime. Once canGet is on, touching
 * the player either hands it to DataItem's slots or adds amountSet of it as quest material and
 * destroys it.
 */
using UnityEngine;

public class ItemPropertie : MonoBehaviour {

    public string itemName;
    public int amountSet;
    public float forceY;
    public float forceX;
    public float destroyTime;
    public bool isUsable;
    public bool canGet;

	// Use this for initialization
	void Start () {
        if (isUsable) {
            GetComponent<SpriteRenderer>().sprite = DataItem.Instance.ConvertNameToIcon(itemName);
        } else {
            GetComponent<SpriteRenderer>().sprite = DataMaterial.Instance.ConvertNameToIcon(itemName);
        }
        
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * forceY);
        GetComponent<Rigidbody2D>().AddForce(Vector2.right * Random.Range(-forceX,forceX));

        // The half-second delay stops the player from collecting the drop the moment it spawns.
        Invoke("SetCanGet", 0.5f);

        Destroy(gameObject, destroyTime);
	}


    void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag == "Player" && canGet == true) {

            if (isUsable) {
                DataItem.Instance.AddItemToSlot(itemName, gameObject);
            }else {
                SoundManagerA.Instance.PlayingSound("ItemGet");
                QuestManage.Instance.AddMaterial(itemName,amountSet);
                Destroy(gameObject);
            }

        } 
    }

    void SetCanGet() {
        canGet = true;
    }
}
