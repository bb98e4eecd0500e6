/*
 * Coordinates a boss encounter through a scene-wide singleton. Start pins the main camera at
 * settingCamBoss with follow disabled and sets prepareFight. StartFight shows the boss's name and
 * HP bar; one second later it returns the controls, clears prepareFight and turns camera follow
 * back on. PlayBossDeadEffect removes non-boss enemies and runs a slow-motion shake. After that,
 * either experience, the item drop and boss-slain progress are granted, or, when isRoven is set,
 * the music fades and a story sequence starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManageBossQuest : MonoBehaviour
{
    public static ManageBossQuest Instance;
    public Transform settingCamBoss;
    public GameObject boss;
    [HideInInspector]
    public bool prepareFight;
    [HideInInspector]
    public Vector3 lastPosition;
    [HideInInspector]
    public ItemDrop itemDrop;
    [HideInInspector]
    public int expGive;
    public bool isRoven;

   void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        Camera.main.GetComponent<CameraController>().enabled = false;
        Camera.main.transform.position = settingCamBoss.transform.position;
        prepareFight = true;
        itemDrop = GetComponent<ItemDrop>();
    }
    
    public void StartFight(GameObject _boss)
    {
        boss = _boss;
        BossHPBar.Instance.SetBossName(boss.GetComponent<EnemyStatus>().enemyName);//name
        
        BossHPBar.Instance.hpBar.gameObject.SetActive(true);
        BossHPBar.Instance.PlayAnimationHPGuage();
        // Invoked by name, so the string must match the method name exactly.
        Invoke("ShowControlller",1f);
    }
    
    void ShowControlller()
    {
        ControlGUI.Instance.ManageController(true);
        prepareFight = false;
        Camera.main.GetComponent<CameraController>().enabled = true;
    }
    
    public void PlayBossDeadEffect()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject _enemy in enemies)
        {
            // Tagged objects without an EnemyStatus, and bosses, are left in place.
            if(_enemy != null && _enemy.GetComponent<EnemyStatus>() != null && !_enemy.GetComponent<EnemyStatus>().isBoss)
            {
                Destroy(_enemy.gameObject);
            }
        }
        
         StartCoroutine(BossDeadEffect());
    }
    
    IEnumerator BossDeadEffect()
    {
        // The wait below uses scaled time, so at 0.3 the 1.5-second wait lasts about 5 real
        // seconds.
        Time.timeScale = 0.3f;

        Vector3 ShakeParameters = new Vector3(1f,0.5f,1f);
        GameObject.FindWithTag("MainCamera").GetComponent<CameraController>().Shake(ShakeParameters);
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 1f;
        if(!isRoven)
        {
        QuestManage.Instance.AddExp(expGive);
            if(GetComponent<ItemDrop>() != null)
            {
            GetComponent<ItemDrop>().SetItemDropPos(lastPosition);
            }
        QuestManage.Instance.SlayBoss();
        }else{
        StartCoroutine(SoundManagerA.Instance.FadeOutBGM());
        StartCoroutine(RovenOpening.Instance.StartLog03());
        }
        yield return new WaitForSeconds(0.5f);
    }
}
