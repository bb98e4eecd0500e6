/*
 * Toggles a rank entry between selectable and locked by swapping its frame sprite and symbol
 * visibility.
 */
using UnityEngine;

public class ManageSelectRank : MonoBehaviour
{
	public UISprite windowSprite;

	public GameObject rankSymbol;

	public void CanSelect()
	{
		windowSprite.spriteName = "frame_item";
		rankSymbol.SetActive(true);
	}

	public void DisableSelect()
	{
		windowSprite.spriteName = "frame_item_lock";
		rankSymbol.SetActive(false);
	}
}
