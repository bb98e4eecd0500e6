/*
 * Floats one shared name label and health bar above the current target enemy. When the enemy ID
 * changes, ShowHPText sets the name and starts a follow coroutine. That coroutine places the gauge
 * tallSize above the target every frame until the target is gone, then resets to the spawn point
 * and hides the label.
 */
using UnityEngine;
using System.Collections;

public class NormalEnemyGuage : MonoBehaviour
{

	public static NormalEnemyGuage Instance;

	public GameObject targetPos;
	public GameObject hpSlider;
	public TextOutline textOutline;

	public TextMesh hpText; //Show Enemy Name
	private Vector3 spawnPoint;
	private int defualtEnemyID;
	public float tallSize;
	public bool showHP;
	
	private void Awake ()
	{
		Instance = this;
		
		spawnPoint = transform.position;
	}

	public void ShowHPText (string _enemyName, int _enemyID, GameObject _target, float _tallSize)
	{
		targetPos = _target;
		
		
		// After a reset the stored ID is 0, so the next enemy with a nonzero ID re-triggers the
		// setup.
		if (defualtEnemyID != _enemyID) {
			
			hpText.text = _enemyName;
			textOutline.SetShadow ();
			textOutline.isShow = true;
			
			tallSize = _tallSize;
			defualtEnemyID = _enemyID;
			
			StopCoroutine (ShowHPGuage ());
			StartCoroutine (ShowHPGuage ());
		}
		
	}
	
	public void SetPercentHP (float _percent)
	{
		
		// Only X is scaled, so 0.5 shows a half-width bar.
		hpSlider.transform.localScale = new Vector3 (_percent, 1, 1);
		
	}

	private IEnumerator ShowHPGuage ()
	{
		while (targetPos != null) {
			
			transform.position = new Vector3 (targetPos.transform.position.x, targetPos.transform.position.y + tallSize, targetPos.transform.position.z);
			
			yield return new WaitForEndOfFrame ();
		}

        if (targetPos == null)
        {
            defualtEnemyID = 0;
            transform.position = spawnPoint;
            textOutline.isShow = false;
        }
	}
}
