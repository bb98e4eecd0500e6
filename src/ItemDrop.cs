using System.Collections.Generic;
using UnityEngine;

public class ItemDrop : MonoBehaviour {
	[System.Serializable]
	public class ItemDropProp
	{
		public string itemName;
		public float percentDrop;
		public Vector2 amount;
		public bool isUsable;
	}
	/// <summary>
	/// Each entry rolls independently, so one kill can drop several items or none.
	/// </summary>
	public List<ItemDropProp> itemDropList;

	public void SetItemDrop()
	{
		for(int i = 0; i < itemDropList.Count; i++)
		{
			if(CalculatePercent(itemDropList[i].percentDrop))
			{
				GameObject item = Instantiate(DataMaterial.Instance.itemPref, transform.position, Quaternion.identity) as GameObject;
				item.GetComponent<ItemPropertie>().itemName = itemDropList[i].itemName;
				item.GetComponent<ItemPropertie>().isUsable = itemDropList[i].isUsable;
				// For a range, the int Random.Range excludes its upper bound, so the top value is
				// raised by one: 1..3 gives 1, 2 or 3 alike.
				if(itemDropList[i].amount.x != itemDropList[i].amount.y)
				{
					item.GetComponent<ItemPropertie>().amountSet = Random.Range((int)itemDropList[i].amount.x, (int)itemDropList[i].amount.y + 1);
				}else{
					item.GetComponent<ItemPropertie>().amountSet = (int)itemDropList[i].amount.x;
				}
			}
		}
		//Fairy Dust = 20%
		if(DataFairy.Instance.enableDropDust && CalculatePercent(20f))
		{
			GameObject item = Instantiate(DataMaterial.Instance.itemPref, transform.position, Quaternion.identity) as GameObject;
			item.GetComponent<ItemPropertie>().itemName = "Fairy Dust";
			item.GetComponent<ItemPropertie>().isUsable = false;
		}
	}

	public void SetItemDropPos(Vector3 _pos)
	{
		for(int i = 0; i < itemDropList.Count; i++)
		{
			if(CalculatePercent(itemDropList[i].percentDrop))
			{
				GameObject item = Instantiate(DataMaterial.Instance.itemPref, _pos, Quaternion.identity) as GameObject;
				item.GetComponent<ItemPropertie>().itemName = itemDropList[i].itemName;
				item.GetComponent<ItemPropertie>().isUsable = itemDropList[i].isUsable;
				if(itemDropList[i].amount.x != itemDropList[i].amount.y)
				{
					item.GetComponent<ItemPropertie>().amountSet = Random.Range((int)itemDropList[i].amount.x, (int)itemDropList[i].amount.y + 1);
				}else{
					item.GetComponent<ItemPropertie>().amountSet = (int)itemDropList[i].amount.x;
				}
			}
		}
	}

	/// <summary>
	/// Random.Range(1, 101) with ints gives 1 to 100. The check succeeds when the roll is at most
	/// _percent, so 20 succeeds on 20 of 100 outcomes and 0 never does.
	/// </summary>
	public bool CalculatePercent(float _percent)
	{
		if(_percent - Random.Range(1, 101) >= 0f)
		{
			return true;
		}else{
			return false;
		}
	}


}
