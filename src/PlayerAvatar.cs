/*
 * Picks the player's look from rank, gender and hair number: SetupAvatar builds a name such as
 * M-Rank3-2, shows the sprite registered under that name in avatarSet, loads the animator
 * controller of the same name from Resources, and sets the melee hit effect for the rank. It runs
 * in Awake, so inspector values decide the first look, and later calls after changing the fields
 * swap it. GetCodeWeapon and GetCodeArmor return rank-based codes for the same five ranks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAvatar : MonoBehaviour {

	public PlayerRank playerRank;
	
	public int hairNumber;
	
	public PlayerSex gender;
	
	public List<AvatarSet> avatarSet;

	/// <summary>
	/// When set, the animator loaded is the name plus -Idle rather than the plain name.
	/// </summary>
	public bool createMode;

	public Sprite defualtSprite;
	public string faceAvatar;

	RuntimeAnimatorController avatarAnim;
	
	/// <summary>
	/// False until the first SettingAvatar, so the first call skips unloading assets.
	/// </summary>
	bool canDestroy;
	
	public MeleeWeapon meleeScript;
	
	[System.Serializable]
	public class AvatarSet
	{
		public string avatarName;
		public Sprite avantarImg;
	}

	void Awake()
	{
		SetupAvatar();
	}
	
	public void SetupAvatar()
	{
		// Ranks other than Rank1 to Rank5 leave sprite, animator and hit effect unchanged; any
		// gender other than Male uses the F prefix.
		if(playerRank == PlayerRank.Rank5)
		{
			if(gender == PlayerSex.Male)
			{
				faceAvatar = "M-Rank5-"+hairNumber;
				// Male, Rank5 and hairNumber 1 give M-Rank5-1 as both the face name and the lookup
				// key.
				SettingAvatar(avatarSet[ConvertNameToIndex("M-Rank5-"+hairNumber)].avantarImg, faceAvatar);
			}
			else
			{
				faceAvatar = "F-Rank5-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("F-Rank5-"+hairNumber)].avantarImg, faceAvatar);
			}
			
			if(meleeScript != null)
			{
				meleeScript.HitEffect = "Slash-R5";
			}
		}
		else if(playerRank == PlayerRank.Rank4)
		{
			if(gender == PlayerSex.Male)
			{
				faceAvatar = "M-Rank4-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("M-Rank4-"+hairNumber)].avantarImg, faceAvatar);
			}
			else
			{
				faceAvatar = "F-Rank4-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("F-Rank4-"+hairNumber)].avantarImg, faceAvatar);
			}
			
			if(meleeScript != null)
			{
				meleeScript.HitEffect = "Slash-R4";
			}
		}
		else if(playerRank == PlayerRank.Rank3)
		{
			if(gender == PlayerSex.Male)
			{
				faceAvatar = "M-Rank3-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("M-Rank3-"+hairNumber)].avantarImg, faceAvatar);
			}
			else
			{
				faceAvatar = "F-Rank3-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("F-Rank3-"+hairNumber)].avantarImg, faceAvatar);
			}
			
			if(meleeScript != null)
			{
				meleeScript.HitEffect = "Slash-R3";
			}
		}
		else if(playerRank == PlayerRank.Rank2)
		{
			if(gender == PlayerSex.Male)
			{
				faceAvatar = "M-Rank2-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("M-Rank2-"+hairNumber)].avantarImg, faceAvatar);
			}
			else
			{
				faceAvatar = "F-Rank2-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("F-Rank2-"+hairNumber)].avantarImg, faceAvatar);
			}
			
			if(meleeScript != null)
			{
				meleeScript.HitEffect = "Slash-R2";
			}
		}
		else if(playerRank == PlayerRank.Rank1)
		{
			if(gender == PlayerSex.Male)
			{
				faceAvatar = "M-Rank1-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("M-Rank1-"+hairNumber)].avantarImg, faceAvatar);
			}
			else
			{
				faceAvatar = "F-Rank1-"+hairNumber;
				SettingAvatar(avatarSet[ConvertNameToIndex("F-Rank1-"+hairNumber)].avantarImg, faceAvatar);
			}
			
			if(meleeScript != null)
			{
				meleeScript.HitEffect = "Slash-R1";
			}
		}
	}
	
	public int ConvertNameToIndex(string _name)
	{
		for(int i=0; i<avatarSet.Count; i++)
		{
			if(_name == avatarSet[i].avatarName)
			{
				return i;
			}
		}
		
		// A name not found falls back to the first entry, so a missing sprite name shows
		// avatarSet[0] instead of failing.
		return 0;
	}
	
	public void SettingAvatar(Sprite _img, string _animatorN)
	{
		defualtSprite = _img;
		GetComponent<SpriteRenderer>().sprite = _img;
		
		// On every call after the first, the old controller reference is dropped and unused assets
		// are unloaded and collected before the next one is loaded.
		if(canDestroy == true)
		{
			avatarAnim = null;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		if(createMode == true)
		{
			// Resources.Load returns null for a missing path, and the Animator then gets no
			// controller.
			avatarAnim = Resources.Load("Animator/"+_animatorN+"-Idle") as RuntimeAnimatorController;
		}
		else
		{
			avatarAnim = Resources.Load("Animator/"+_animatorN) as RuntimeAnimatorController;
		}
		
		canDestroy = true;
		
		GetComponent<Animator>().runtimeAnimatorController = avatarAnim;
	}
	
	public string GetCodeWeapon()
	{
		if(playerRank == PlayerRank.Rank5)
		{
			return "Weapon-Rank5";
		}
		else if(playerRank == PlayerRank.Rank4)
		{
			return "Weapon-Rank4";
		}
		else if(playerRank == PlayerRank.Rank3)
		{
			return "Weapon-Rank3";
		}
		else if(playerRank == PlayerRank.Rank2)
		{
			return "Weapon-Rank2";
		}
		else if(playerRank == PlayerRank.Rank1)
		{
			return "Weapon-Rank1";
		}
		else
		{
			// Returns an empty string for any rank outside Rank1 to Rank5; GetCodeArmor does the
			// same.
			return string.Empty;
		}
	}
	
	public string GetCodeArmor()
	{
		if(playerRank == PlayerRank.Rank5)
		{
			// Unlike the weapon code, the armor code also depends on gender, e.g. F-Rank2 for a
			// female Rank2.
			if(gender == PlayerSex.Male)
			{
				return "M-Rank5";
			}
			else
			{
				return "F-Rank5";
			}
		}
		else if(playerRank == PlayerRank.Rank4)
		{
			if(gender == PlayerSex.Male)
			{
				return "M-Rank4";
			}
			else
			{
				return "F-Rank4";
			}
		}
		else if(playerRank == PlayerRank.Rank3)
		{
			if(gender == PlayerSex.Male)
			{
				return "M-Rank3";
			}
			else
			{
				return "F-Rank3";
			}
		}
		else if(playerRank == PlayerRank.Rank2)
		{
			if(gender == PlayerSex.Male)
			{
				return "M-Rank2";
			}
			else
			{
				return "F-Rank2";
			}
		}
		else if(playerRank == PlayerRank.Rank1)
		{
			if(gender == PlayerSex.Male)
			{
				return "M-Rank1";
			}
			else
			{
				return "F-Rank1";
			}
		}
		else
		{
			return string.Empty;
		}
	}
}
