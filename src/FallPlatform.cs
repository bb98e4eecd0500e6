/*
 * Handles a fall zone: enemies that touch it are destroyed, and a player who touches it starts a
 * respawn sequence. Fall hides the player, pauses camera follow, fades to black unless the summary
 * screen is open, and locks movement. It then applies FallDamage with percentPenalty, moves the
 * player and any Fairy to the last fall save point, zeroes the controller's forces and fades back.
 * isFall blocks overlapping sequences until the last step.
 */
using UnityEngine;
using System.Collections;

public class FallPlatform : MonoBehaviour
{
    public float percentPenalty;
    private CharacterBehavior _charBehavior;
    private bool isFall;
    void Start()
    {
        _charBehavior = GameObject.FindWithTag("Player").GetComponent<CharacterBehavior>();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // While isFall is set, a second entry during the sequence does not start another one.
        if(col.gameObject.tag == "Player" && !isFall)
        {
            StartCoroutine(Fall(col.gameObject));
        }
        
        if(col.gameObject.tag == "Enemy")
        {
        col.GetComponent<EnemyStatus>().DestroyObject();
        }
    }
    
    IEnumerator Fall(GameObject _playerOBJ)
    {
        isFall = true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().enabled = false;
        // A fully transparent colour hides the player's sprite without disabling the object; it is
        // restored to opaque white before the fade back.
        _charBehavior.GetComponent<SpriteRenderer>().color = new Color(0f,0f,0f,0f);
        yield return new WaitForSeconds(0.5f);
        if(!SummaryScreen.Instance.isOpenSummary)
        {
            ControlBlackScreen.Instance.SettingFade(0f,1f,0.3f);
        }
        SoundManagerA.Instance.PlayingSound("FallHit");
        yield return new WaitForSeconds(0.2f);
        _charBehavior.BehaviorState.AbnormalCantMove = true;
        yield return new WaitForSeconds(0.5f);
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>().enabled = true;
        _charBehavior.FallDamage(percentPenalty);
        // FallSavePoint triggers write this shared point, so the player reappears at whichever
        // point that code stored last.
        _playerOBJ.transform.position = VariableStatic.fallSpawnPoint;
        if(GameObject.FindGameObjectWithTag("Fairy") != null)
        {
            GameObject.FindGameObjectWithTag("Fairy").GetComponent<Transform>().position = _playerOBJ.transform.position;
        }
        _charBehavior.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
            _charBehavior._controller.SetHorizontalForce(0f);
            _charBehavior._controller.SetVerticalForce(0f);
            ControlBlackScreen.Instance.SettingFadeReverse(0f,1f,0.5f);
        yield return new WaitForSeconds(0.5f);
        _charBehavior.BehaviorState.AbnormalCantMove = false;
        isFall = false;
    }
}
