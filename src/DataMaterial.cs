/*
 * Keeps a list of materials, each with a name, an icon and a held amount, in one instance
 * reachable through Instance that survives scene loads. Every lookup scans the list by name, and
 * the first match wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataMaterial : MonoBehaviour {

	public static DataMaterial Instance;

	public GameObject itemPref;
	[System.Serializable]
	public class MaterialData
	{
		public string materialName;
		public Sprite materialIcon;
		public int ItemAmount = 0;
	}
	public List<MaterialData> material = new List<MaterialData>();

	void Awake () {
		DontDestroyOnLoad(this);
		Instance = this;
	}
	/// <summary>
	/// An unknown name gives index -1 and changes no amount. A negative _amount subtracts.
	/// </summary>
	public void AddItem (string _itemName, int _amount) {
		if(ConvertNameToIndex(_itemName) != -1) { 
			material[ConvertNameToIndex(_itemName)].ItemAmount += _amount;
		}
	}
	public void DecreaseItem (string _itemName, int _amount) {
		if(ConvertNameToIndex(_itemName) != -1) { 
			material[ConvertNameToIndex(_itemName)].ItemAmount -= _amount;
		}
	}
	public int ConvertNameToIndex (string _itemName) {
		for(int i = 0; i < material.Count; i++) {
			if(_itemName == material[i].materialName) {
				return i;
			}
		}
		
		return -1;
	}
	public Sprite ConvertNameToIcon (string _itemName) {
		for(int i = 0; i < material.Count; i++) {
			if(_itemName == material[i].materialName) {
				return material[i].materialIcon;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns 0 both for a name that is not listed and for a listed material with none held, so
	/// the result alone cannot tell these apart.
	/// </summary>
	public int ConvertNameToAmout (string _itemName) {
		for(int i = 0; i < material.Count; i++) {
			if(_itemName == material[i].materialName) {
				return material[i].ItemAmount;
			}
		}
		return 0;
	}
}
