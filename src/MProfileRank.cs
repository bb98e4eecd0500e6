/*
 * Holds the four widgets of one ranking row and shifts their draw depth together by one, so their
 * order among themselves stays the same.
 */
using UnityEngine;

public class MProfileRank : MonoBehaviour
{
	//profile image for global and friends ranking
	public UISprite profilePic;
	public UILabel rankText;
	public UILabel nameText;
	public UILabel scoreText;

	public void IncreaseDepth(){
		profilePic.depth++;
		rankText.depth ++;
		nameText.depth ++;
		scoreText.depth ++;
	}

	public void DecreaseDepth(){
		profilePic.depth--;
		rankText.depth--;
		nameText.depth--;
		scoreText.depth--;
	}
}
