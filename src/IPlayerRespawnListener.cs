using UnityEngine;

/// <summary>
/// Implemented by objects that need to reset when the player respawns at a given checkpoint.
/// </summary>
public interface IPlayerRespawnListener
{
	/**
     * Called when the player is respawned on a checkpoint.
     */
	void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player);
}
