using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;

/// <summary>
/// This is the INPUT MANAGER
/// </summary>

public class InputManager : PersistentSingleton<InputManager>
{
	/// the singleton instance of the input manager.
	public static InputManager Instance;

	public bool InDialogueZone=false;
	
	/// <summary>
	/// These are static, so every InputManager shares the same player reference.
	/// </summary>
	static private CharacterBehavior _player=null;
	static private CorgiController _controller;

	/// <summary>
	/// The virtual cast buttons set these, and Update casts again every frame while they are true.
	/// </summary>
	bool hold1;
	bool hold2;
	bool hold3;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// This class's own static Instance shadows the one on PersistentSingleton and is only set
		// here.
		Instance=this;
	}

	/// <summary>
	/// On Start(), we initialize our joystick and buttons
	/// </summary>
	void Start()
	{
		// when the scene starts, we make sure our buttons and joystick are visible
		InDialogueZone=false;

		// we also get access to our character
		if (GameManager.Instance.Player!=null)
		{
			_player=GameManager.Instance.Player;
			if (GameManager.Instance.Player.GetComponent<CorgiController>()!=null)
			{
				_controller=GameManager.Instance.Player.GetComponent<CorgiController>();
			}
		}
	}

	/// <summary>
	/// At update, we pass input states to the player
	/// </summary>
	void Update()
	{
		// If no player existed at Start, it is fetched lazily. Until then, Update does nothing.
		if (_player==null)
		{
			if(GameManager.Instance.Player!=null)
			{
				if(GameManager.Instance.Player.GetComponent<CharacterBehavior>()!=null)
				{
					_player=GameManager.Instance.Player;
				}
				
				_controller=GameManager.Instance.Player.GetComponent<CorgiController>();
			}
			else
			{
				return;
			}
		}
		
		// While paused, no input is handled, dialogue included.
		if (GameManager.Instance.Paused)
		{
			return;
		}

		// This runs before the CanMove check, so dialogue can still start while movement is
		// locked.
		if(_player.BehaviorState.InDialogueZone &&	//Jump button use to trigger a dialogue
		   _player.BehaviorState.CurrentDialogueZone!=null &&
			_player.BehaviorState.IsDead==false &&
			_controller.State.IsGrounded &&	//if it's not in dashing or the player is not grounded means there can be a chance that the jump value somehow inherited
			_player.BehaviorState.Dashing==false &&		//here and triggers the dialogue
			CrossPlatformInputManager.GetButtonDown("Jump"))
		{
			_player.BehaviorState.CurrentDialogueZone.StartDialogue();
		}

		// Everything below, including the virtual hold casts, is skipped while movement is locked.
		if (GameManager.Instance.CanMove==false)
		{
			return;
		}

		_player.SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
		_player.SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));

		// RunStart is called every frame the button is held, not just once.
		if (CrossPlatformInputManager.GetButtonDown("Run") || CrossPlatformInputManager.GetButton("Run"))
		{
			_player.RunStart();
		}
		if (CrossPlatformInputManager.GetButtonUp("Run"))
		{
			_player.RunStop();
		}
		
		// Jump is suppressed anywhere in a dialogue zone, even when the dialogue conditions above
		// failed, for example while airborne.
		if (CrossPlatformInputManager.GetButtonDown("Jump") && !_player.BehaviorState.InDialogueZone)//jump button pressed
		{
			_player.JumpStart();
		}

		if (CrossPlatformInputManager.GetButtonUp("Jump"))//jump button release
		{
			_player.JumpStop();
		}

		// Summon fires on release, not on press.
		if (CrossPlatformInputManager.GetButtonUp("Summon"))
		{
			GUISummonNPC.Instance.Summon();
		}

		if (CrossPlatformInputManager.GetButtonDown("Gathering"))
		{
			if(_player.gathering.canGathering)
			{
				_player.gathering.Gathering();
			}
		}

		// interactMode sends the press to ControlMessageBox even in BattleMode. Other modes
		// without interactMode do nothing.
		if (_player.GetComponent<CharacterMelee>()!=null && CrossPlatformInputManager.GetButtonDown("Melee"))
		{
			if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode && !ButtonController.Instance.interactMode)
			{
				if (_player.GetComponent<CharacterMelee>()!=null)
				{
					_player.GetComponent<CharacterMelee>().Melee();
				}
			}
			else if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.TownMode || ButtonController.Instance.interactMode)
			{
				ControlMessageBox.Instance.InteractOBJ();
			}
		}
			
		// Slots 1 to 3 recast every frame while held and cancel on release. Slot 4 fires once per
		// press and has no cancel.
		if((_player.GetComponent<Casting>() != null))
		{
			if(CrossPlatformInputManager.GetButton("Cast1"))
			{
				_player.GetComponent<Casting>().Cast(1);
			}
			
			if(CrossPlatformInputManager.GetButton("Cast2"))
			{
				_player.GetComponent<Casting>().Cast(2);
			}
			
			if(CrossPlatformInputManager.GetButton("Cast3"))
			{
				_player.GetComponent<Casting>().Cast(3);
			}
			
			if(CrossPlatformInputManager.GetButtonDown("Cast4"))
			{
				_player.GetComponent<Casting>().Cast(4);
			}
			
			if(CrossPlatformInputManager.GetButtonUp("Cast1"))
			{
				_player.GetComponent<Casting>().CastCancel(1);
			}
			
			if(CrossPlatformInputManager.GetButtonUp("Cast2"))
			{
				_player.GetComponent<Casting>().CastCancel(2);
			}
			
			if(CrossPlatformInputManager.GetButtonUp("Cast3"))
			{
				_player.GetComponent<Casting>().CastCancel(3);
			}
		}

		// Aim uses the same axes as movement.
		if (_player.GetComponent<CharacterShoot>()!=null)
		{				
			_player.GetComponent<CharacterShoot>().SetHorizontalMove(CrossPlatformInputManager.GetAxis("Horizontal"));
			_player.GetComponent<CharacterShoot>().SetVerticalMove(CrossPlatformInputManager.GetAxis("Vertical"));
			
			// GetButton is also true on the press frame, so ShootOnce and ShootStart both run
			// then.
			if (CrossPlatformInputManager.GetButtonDown("Fire"))//BUTTON SHOOT ONCE PRESSED
			{		
				_player.GetComponent<CharacterShoot>().ShootOnce();
			}
			if (CrossPlatformInputManager.GetButton("Fire"))//BUTTON SHOOT HOLD
			{
				_player.GetComponent<CharacterShoot>().ShootStart();
			}
			if (CrossPlatformInputManager.GetButtonUp("Fire"))//BUTTON SHOOT RELEASE
			{
				_player.GetComponent<CharacterShoot>().ShootStop();
			}
		}

		if (CrossPlatformInputManager.GetButtonDown("Item1"))	
		{
			DataItem.Instance.UseItemSlotI();
		}
		if (CrossPlatformInputManager.GetButtonDown("Item2"))	
		{
			DataItem.Instance.UseItemSlotII();
		}
		if (CrossPlatformInputManager.GetButtonDown("Item3"))	
		{
			DataItem.Instance.UseItemSlotIII();
		}
		
		// The hold flags are only raised when Casting exists, which is why no null check is made
		// here.
		if (hold1)//hold button cast
		{
						
			_player.GetComponent<Casting>().Cast(1);
		}
		
		if (hold2)//hold button cast
		{
			_player.GetComponent<Casting>().Cast(2);
		}
		
		if (hold3)//hold button cast
		{
			_player.GetComponent<Casting>().Cast(3);
		}
	}

	//the following methods are for virtual mobile controllers joysticks and buttons
	#region mobile controllers
	/// <summary>
	/// jump method triggered by virtual buttons
	/// </summary>
	public void PressJump()
	{
		// The virtual-button methods assume a player has already been found.
		_player.JumpStart();
	}
	
	public void PressJumpStop()
	{
		_player.JumpStop();
	}
	
	public void PressAttack()
	{
		if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode && !ButtonController.Instance.interactMode)
		{
			if (_player.GetComponent<CharacterMelee>()!=null)
			{
				_player.GetComponent<CharacterMelee>().Melee();
			}
		}
		else if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.TownMode || ButtonController.Instance.interactMode)
		{
			ControlMessageBox.Instance.InteractOBJ();
		}
	}
	
	public void PressGathering()
	{
		if(_player.gathering.canGathering)
		{
			_player.gathering.Gathering();
		}
	}
	
	public void PressCastOne()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().Cast(1);
			hold1=true;
		}
	}
	
	public void PressCastTwo()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().Cast(2);
			hold2=true;
		}
	}
	
	public void PressCastTree()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().Cast(3);
			hold3=true;
		}
	}
	
	/// <summary>
	/// Slot 4 has no hold flag, matching the keyboard's press-only Cast4.
	/// </summary>
	public void PressCastFour()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().Cast(4);
		}
	}
	
	public void ReleaseCastOne()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().CastCancel(1);
			hold1=false;
		}
	}
	
	public void ReleaseCastTwo()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().CastCancel(2);
			hold2=false;
		}
	}
	
	public void ReleaseCastTree()
	{
		if((_player.GetComponent<Casting>() != null))
		{
			_player.GetComponent<Casting>().CastCancel(3);
			hold3=false;
		}
	}
	
	/// <summary>
	/// This clears the flags without calling CastCancel.
	/// </summary>
	public void ResetHold()
	{
		hold1=false;
		hold2=false;
		hold3=false;
	}
	#endregion
}
