/*
 * Hands an NPC's name, facing and message sets to the shared ControlMessageBox while the player is
 * inside its trigger, and clears them on exit. For a positive npcID it also stores the ID as
 * DataNPC.replaceID and refreshes the friendship log. It then relabels one decision so the talk
 * offers Invite for a non-partner or Leave for the current partner.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcMessage : MonoBehaviour 
{
	public string npcName;
	public int npcID;
	public List<MessageSet> messageSet = new List<MessageSet>();
	public bool anothorMessage;
	public bool facingRight;
	public bool enableWriterEffect;
	
	void Start()
	{
		// A negative x scale, meaning a mirrored sprite, counts as facing left.
		if(transform.localScale.x < 0)
		{
			facingRight = false;
		}
		else
		{
			facingRight = true;
		}
	}
	
	void SettingInviteNPC()
	{
		if(DataNPC.Instance.npcID == npcID)
		{
			return;
		}
		else
		{
			// Scans the sets in order, and within each set checks decisionI, II and III, rewriting
			// only the first Leave it finds. For example, if set 0 has no Leave and set 1 has
			// Leave in decisionII, only that one becomes Invite.
			for(int i = 0; i < messageSet.Count; i++)
			{
				if(messageSet[i].decisionI == "Leave")
				{
					messageSet[i].decisionI = "Invite";
					return;
				}
				else if(messageSet[i].decisionII == "Leave")
				{
					messageSet[i].decisionII = "Invite";
					return;
				}
				else if(messageSet[i].decisionIII == "Leave")
				{
					messageSet[i].decisionIII = "Invite";
					return;
				}
			}
		}
	}
	
	void SettingRemoveNPC()
	{
		if(DataNPC.Instance.npcID != npcID)
		{
			return;
		}
		else
		{
			// Mirrors SettingInviteNPC: only the first Invite found becomes Leave.
			for(int i = 0; i < messageSet.Count; i++)
			{
				if(messageSet[i].decisionI == "Invite")
				{
					messageSet[i].decisionI = "Leave";
					return;
				}
				else if(messageSet[i].decisionII == "Invite")
				{
					messageSet[i].decisionII = "Leave";
					return;
				}
				else if(messageSet[i].decisionIII == "Invite")
				{
					messageSet[i].decisionIII = "Leave";
					return;
				}
			}
		}
	}
	
	public void RecheckMessage()
	{
		if(npcID > 0)
		{
			DataNPC.Instance.replaceID = npcID;
			if(npcID == DataNPC.Instance.npcID)
			{
				SettingRemoveNPC();
			}
			else
			{
				SettingInviteNPC();
			}
		}
		
		SetMessage();
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(!anothorMessage)
			{
				ControlMessageBox.Instance.npcMessage = this;
				
				// The relabel runs before SetMessage, so the sets handed over already carry the
				// right decision.
				if(npcID > 0)
				{
					DataNPC.Instance.replaceID = npcID;
					GetComponent<FriendshipLog>().UpdateLog();
					if(npcID == DataNPC.Instance.npcID)
					{
						SettingRemoveNPC();
					}
					else
					{
						SettingInviteNPC();
					}
				}
				
				SetMessage();
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(col.gameObject.tag == "Player")
		{
			if(!anothorMessage)
			{
				ControlMessageBox.Instance.npcMessage = null;
				DataNPC.Instance.replaceID= 0;
				ResetMessage();
			}
		}
	}
	
	public void SetMessage()
	{
		ControlMessageBox.Instance.npcNameSave = this.npcName;
		ControlMessageBox.Instance.facingRight = this.facingRight;
		ControlMessageBox.Instance.enableWriterEffect = this.enableWriterEffect;
		// Appends without clearing, so entries add up until ResetMessage runs on exit.
		for(int i = 0; i < messageSet.Count; i++)
		{
			ControlMessageBox.Instance.messageSave.Add(messageSet[i]);
		}
	}
	
	void ResetMessage()
	{
		ControlMessageBox.Instance.npcNameSave = string.Empty;
		ControlMessageBox.Instance.messageSave.Clear();
	}
	
	/// <summary>
	/// Adds only the set at _index and leaves facing and writer effect as they were.
	/// </summary>
	public void SetMessageLock(int _index)
	{
		ControlMessageBox.Instance.npcNameSave = this.npcName;
		ControlMessageBox.Instance.messageSave.Add(messageSet[_index]);
	}
}
