/*
 * Each hit flips the switch between on and off, swaps its sprite and plays a sound. Turning it on
 * enables pathSwitch after 1.5 seconds, and turning it off disables it at once.
 */
using UnityEngine;
using System.Collections;


public class ControlSwitch : MonoBehaviour, CanTakeDamage {

    public Sprite switchOff;
    public Sprite switchOn;
    public bool controlSwitch;

    public PathFollow pathSwitch;

    public void TakeDamage(int heroAt, GameObject instigator, string typeMagic, string abnormal, int percent, float duration, string hitEffect, GameObject ownAttack) {

        SoundManagerA.Instance.PlayingSound("Switch");

        if (controlSwitch == true) {
            controlSwitch = false;
            GetComponent<SpriteRenderer>().sprite = switchOff;
        } else {
            controlSwitch = true;
            GetComponent<SpriteRenderer>().sprite = switchOn;
        }

        // This cancels an enable still waiting from an earlier hit, so switching back off within
        // 1.5 seconds keeps the path disabled.
        StopAllCoroutines();
        StartCoroutine(SwitchingPath());
    }

    IEnumerator SwitchingPath() {

        if (controlSwitch == true) {
            yield return new WaitForSeconds(1.5f);
            pathSwitch.enabled = true;
        } else {
            pathSwitch.enabled = false;
        }
    
        yield return null;
    }

}
