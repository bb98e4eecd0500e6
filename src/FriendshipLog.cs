/*
 * Chooses which of five message sets an NPC shows first, based on its friendship value in DataNPC.
 * The chosen set is copied into slot 0 of the sibling NpcMessage on Start and whenever UpdateLog
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendshipLog : MonoBehaviour 
{
	
	public List<MessageSet> messageSet = new List<MessageSet>();
	private NpcMessage _npcScript;
	
	void Awake()
	{
		_npcScript = GetComponent<NpcMessage>();
	}
	
	void Start()
	{
		SettingMessageLog(DataNPC.Instance.npcData[DataNPC.Instance.ConvertIDtoIndex(_npcScript.npcID)].friendShip);
	}
	
	public void UpdateLog()
	{
		SettingMessageLog(DataNPC.Instance.npcData[DataNPC.Instance.ConvertIDtoIndex(_npcScript.npcID)].friendShip);
	}
	
	public void SettingMessageLog(float fs)
	{
		// Bands: up to 1.5 gives set 0, up to 2.5 set 1, up to 3.5 set 2, up to 4.5 set 3, and
		// exactly 5 set 4. For example, 3.0 gives set 2, while 4.8 matches no branch and leaves
		// slot 0 unchanged.
		if(fs <= 1.5f)
		{
			_npcScript.messageSet[0] = messageSet[0];
		}
		else if (fs <= 2.5f)
		{
			_npcScript.messageSet[0] = messageSet[1];
		}
		else if (fs <=3.5f)
		{
			_npcScript.messageSet[0] = messageSet[2];
		}
		else if (fs <= 4.5f)
		{
			_npcScript.messageSet[0] = messageSet[3];
		}
		else if (fs == 5f)
		{
			_npcScript.messageSet[0] = messageSet[4];
		}
	}
}
