using UnityEngine;

public class ManageSelectRank : MonoBehaviour
{
	public UISprite windowSprite;

	public GameObject rankSymbol;

	/// <summary>
	/// Unlocked look: plain frame with the rank symbol shown.
	/// </summary>
	public void CanSelect()
	{
		this.windowSprite.spriteName = "frame_item";
		this.rankSymbol.SetActive(true);
	}

	public void DisableSelect()
	{
		this.windowSprite.spriteName = "frame_item_lock";
		this.rankSymbol.SetActive(false);
	}
}
