/*
 * Runs a boss intro. After a delay the boss roars. Once StartEffect is called, an ice effect
 * spawns and a set of ice sprites fades in. When they are fully opaque the ice area appears, the
 * effect is removed, the real boss replaces the intro object, and the fight starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreezalonOpening : MonoBehaviour {
    public GameObject freezalon;
    public GameObject bossPref;
    public Animator _animator;
    public List<SpriteRenderer> iceSprite;
    public Transform effectTrans;
    public GameObject iceArea;
    public GameObject iceAgeEffect;
    public Color alphaIce;
    float alpha = 0;
    int i = 0;
    GameObject saveIce;

    // Use this for initialization
    void Start () {
        StartCoroutine(BossAnimation());
    }
    IEnumerator BossAnimation()
    {
        yield return new WaitForSeconds(4f);
        _animator.SetBool("Roar",true);
    }
    public void StartEffect()
    {
        // The ice effect and fade begin one second after this call.
        Invoke("StartEffectTime", 1f);
    }
    void StartEffectTime()
    {
        saveIce = (GameObject)Instantiate(iceAgeEffect,effectTrans.transform.position,Quaternion.identity);
        // Raises the alpha every 0.05 s from its current value. Starting at 0 it reaches 1 after
        // about 20 calls, roughly one second.
        InvokeRepeating("PlusAlpha", 0, 0.05f);
    }
    void PlusAlpha()
    {
        alpha += 0.05f;
        alphaIce = new Color(1,1,1,alpha);
        for(i = 0;i<iceSprite.Count;i++)
        {
            iceSprite[i].color = alphaIce;
        }
        if(alpha >= 1)
        {
            iceArea.SetActive(true);
            StartCoroutine(DestroyEffect());
            // Cancelling the repeat stops further calls, so DestroyEffect is started only once.
            CancelInvoke("PlusAlpha");
        }
    }
    IEnumerator DestroyEffect()
    {
        Destroy(saveIce,1f);
        yield return new WaitForSeconds(1f);
        _animator.SetBool("Roar",false);
        yield return new WaitForSeconds(1f);
        bossPref.SetActive(true);
        freezalon.SetActive(false);
        SoundManagerA.Instance.PlayBGM();
        ManageBossQuest.Instance.StartFight(bossPref);
    }
}
