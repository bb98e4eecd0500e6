using UnityEngine;
using System.Collections;

/// <summary>
/// Mana-powered flight: while active it pushes the character upward and drains MP over time.
/// </summary>
public class MagicFly : MonoBehaviour
{
	public ParticleSystem Jetpack;
	public float JetpackForce=2.5f;
	public float JetpackFuelDuration=5f;
	public float JetpackRefuelCooldown=1f;
	public bool JetpackUnlimited = false;

	protected CharacterBehavior _characterBehavior;
	protected CorgiController _controller;

	// Use this for initialization
	void Start () 
	{	
		_characterBehavior = GetComponent<CharacterBehavior>();
		_controller = GetComponent<CorgiController>();

		if (Jetpack!=null)
		{
			Jetpack.enableEmission=false;
			_characterBehavior.BehaviorState.JetpackFuelDurationLeft=JetpackFuelDuration;
		}

	}
	
    public void Fly()
	{
		if (!_characterBehavior.Permissions.JetpackEnabled || !_characterBehavior.BehaviorState.CanJetpack || _characterBehavior.BehaviorState.IsDead)
		{
			return;
		}

		if (!_characterBehavior.BehaviorState.CanMoveFreely)
		{
			return;
		}
        
        // Flight ends at zero MP unless JetpackUnlimited is set.
        if (!JetpackUnlimited && _characterBehavior.summaryStat.mp <= 0)
        {
            FlyStop();

            return;
        }

		_controller.SetVerticalForce(JetpackForce);

		// The hold calls Fly every frame, so only the call that takes off starts the burn.
		bool burning = _characterBehavior.BehaviorState.Jetpacking;
		_characterBehavior.BehaviorState.Jetpacking=true;
		_characterBehavior.BehaviorState.CanMelee=false;
		_characterBehavior.BehaviorState.CanJump=false;

		if (Jetpack!=null)
		{
			Jetpack.gameObject.SetActive (true);
			Jetpack.enableEmission=true;
		}

		if (!JetpackUnlimited && !burning)
		{
			StartCoroutine(JetpackFuelBurn());
		}
	}

	public void FlyStop()
	{
		_characterBehavior.BehaviorState.Jetpacking=false;
		_characterBehavior.BehaviorState.CanMelee=true;
        _characterBehavior.BehaviorState.CanJump = true;

        if (Jetpack == null)
        { 
            return;
        }

        Jetpack.enableEmission = false;
        Jetpack.gameObject.SetActive(false);
	}

	//update MP magic fly
	private IEnumerator JetpackFuelBurn()
	{
		// MP drains at 3 per second: the drain is summed in timer and taken from the current MP a
		// whole point at a time, so other changes to MP during the flight are kept.
		float timer = 0f;
		while (_characterBehavior.summaryStat.mp > 0 && _characterBehavior.BehaviorState.Jetpacking)	
		{
			timer += Time.deltaTime * 3f;
			_characterBehavior.summaryStat.mp -= (int)timer;
			timer -= (int)timer;
			_characterBehavior.UpdateHUD ();
			yield return 0;
		}			
	}



}
