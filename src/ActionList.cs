using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the boss's next action name into actionState, weighing stamina, chance, use limits and HP
/// conditions.
/// </summary>
public class ActionList : MonoBehaviour
{
	/*
	 * for set enemy behavior
	 * it will control character behaviour will use each ai (attack type)
	 * - think again (random mechanism)
	 * - stamina
	 * 
	 */
	public string actionState;
	public int maxStamina;
	public int curStamina;
	public float stunTime;
	public float restTime;
	public enum ConditionUse
	{
		none,
		hpLess,
		berserkMode
	}

	[System.Serializable]
	public class ConditionStruct
	{
		public ConditionUse condition;
		public float value;
	}

	[System.Serializable]
	public class ActionEvent
	{
		public string attackName;
		public int staminaUse;
		public float percentUse;
		public int limitUse;
		public ConditionStruct condition;
	}

	public List<ActionEvent> actionEvent;
	public List<int> randomAction;
	public List<int> numAction;
	
	[HideInInspector]
	public EnemyStatus stat;
	[HideInInspector]
	public bool first = false;

	private void Awake()
	{
		stat = GetComponent<EnemyStatus>();
	}

	public void Thinkking()
	{
		// randomAction is cleared after each pick so the next shuffle starts empty; numAction is
		// emptied by the shuffle itself.
		actionState = RandomIndexAction();
		randomAction.Clear();
	}

	private string RandomIndexAction()
	{
		// The very first decision is always "Stun".
		if(!first)
		{
			first = true;
			return "Stun";
		}

		// check time to rest
		if(curStamina <= 0)
		{
			return "Rest";
		}

		// Random Event
		// list count index
		for(int i = 0; i < actionEvent.Count; i++)
		{
			numAction.Add(i);
		}

		// random number
		for(int i = 0; i < actionEvent.Count; i++)
		{
			int randomIndex = Random.Range(0, numAction.Count);
			randomAction.Add(numAction[randomIndex]);
			numAction.RemoveAt(randomIndex);
		}

		for(int i = 0; i < randomAction.Count; i++)
		{
			// limit use
			if(actionEvent[randomAction[i]].limitUse > 0 || actionEvent[randomAction[i]].limitUse == -99)
			{
				// boss logic berserk mode
				if(actionEvent[randomAction[i]].condition.condition == ConditionUse.hpLess)
				{
					// check condition how to use
					if(stat.GetPercentHP() < actionEvent[randomAction[i]].condition.value)
					{
						// what is percent to use
						if(CalculateAction(actionEvent[randomAction[i]].percentUse, actionEvent[randomAction[i]].staminaUse))
						{
							if(actionEvent[randomAction[i]].limitUse != -99)
							{
								actionEvent[randomAction[i]].limitUse -= 1;
							}
							return actionEvent[randomAction[i]].attackName;
						}
					}
				}
				else if(CalculateAction(actionEvent[randomAction[i]].percentUse, actionEvent[randomAction[i]].staminaUse))
				{
					if(actionEvent[randomAction[i]].limitUse != -99)
					{
						actionEvent[randomAction[i]].limitUse -= 1;
					}
					return actionEvent[randomAction[i]].attackName;
				}
			}
		}

		// When nothing was picked, stamina regains 20, capped at maxStamina: 90 of 100 becomes
		// 100.
		curStamina += 20;
		// not more than max
		if(curStamina > maxStamina)
		{
			curStamina = maxStamina;
		}
		// default
		return "Stun";
	}

	private bool CalculateAction(float _percent, int _stamina)
	{
		// The roll is an integer from 0 to 100. percentUse 30 succeeds on rolls 0..29, 30 of 101
		// chances. 0 never succeeds.
		if((_percent-Random.Range(0, 101)) > 0)
		{
			// --- stamina lose
			curStamina -= _stamina;
			// not less than 0
			if(curStamina < 0)
			{
				// A cost larger than the remaining stamina still succeeds and leaves 0.
				curStamina = 0;
			}
			return true;
		}
		return false;
	}
}
