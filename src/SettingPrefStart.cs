/*
 * Bootstraps a scene by spawning the level prefab every time and a set of data prefabs plus the UI
 * root only while the shared spawn flag is set, then removes itself.
 */
using UnityEngine;

public class SettingPrefStart : MonoBehaviour
{
	public bool spawnPref=false;

	void Awake()
	{
		GameObject levelMap = (GameObject)Instantiate(Resources.Load("Quest/School"),Vector3.zero,Quaternion.identity);
		// Fixed names replace the "(Clone)" suffix that Instantiate adds.
		levelMap.name="Level";

		spawnPref = VariableStatic.isSpawnPref;

		if(spawnPref)
		{
			GameObject autoDataMaterial = (GameObject)Instantiate(Resources.Load("Data/Data Material"),Vector3.zero,Quaternion.identity);
			autoDataMaterial.name="DataMaterial";

			GameObject autoDataMagic = (GameObject)Instantiate(Resources.Load("Data/DataMagic"),Vector3.zero,Quaternion.identity);
			autoDataMagic.name="DataMagic";

			GameObject autoDataQuest = (GameObject)Instantiate(Resources.Load("Data/Data Quest"),Vector3.zero,Quaternion.identity);
			autoDataQuest.name="DataQuest";

			GameObject autoDataNPC = (GameObject)Instantiate(Resources.Load("Data/DataNPC"),Vector3.zero,Quaternion.identity);
			autoDataNPC.name="DataNPC";

			GameObject autoDataFairy = (GameObject)Instantiate(Resources.Load("Data/DataFairy"),Vector3.zero,Quaternion.identity);
			autoDataFairy.name="DataFairy";

			GameObject uiRoot = (GameObject)Instantiate(Resources.Load("Data/UI Root"),Vector3.zero,Quaternion.identity);
			uiRoot.name="UI Root";

			// Clearing the shared flag keeps later runs from spawning a second copy of the data
			// objects.
			VariableStatic.isSpawnPref=false;
		}

		// After loading, unused assets are released and a garbage collection forced before this
		// object destroys itself.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Destroy(this.gameObject);
	}
}
