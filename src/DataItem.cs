/*
 * Runs a small consumable-item bar. slotCode holds one item name per slot, with string.Empty
 * marking an empty slot. CheckSlotItem and CheckSlotItemShop refresh the matching slot objects by
 * looking each name up in itemData for its icon. Using a slot works only in battle mode: it finds
 * the item by name, heals HP, MP or both by a flat or percentage amount, spawns the item's effect,
 * then clears the slot and refreshes the bar. New items fill the first empty slot. SetItemDef and
 * GetItemDef snapshot and restore the first three slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataItem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only; this object is not kept across scene loads.
    /// </summary>
    public static DataItem Instance;

    [System.Serializable]
    public class ItemData
    {
        public string itemName;
        public Sprite itemIcon;
        public Sprite itemIconHigh;
        /// <summary>
        /// Selects which pools are refilled. amountRefil is a flat amount, or a percentage of the
        /// maximum when refilPercent is true.
        /// </summary>
        public RefilType refilType;
        public int amountRefil;
        public bool refilPercent;
        public GameObject effectItem;

        public bool magicScroll;
        public int magicCode;
    }

    public List<ItemData> itemData;

    /// <summary>
    /// Indexed in parallel with slotCode, so it needs at least as many entries; itemSlotShop
    /// follows the same rule.
    /// </summary>
    public List<GameObject> itemSlot;
    public List<GameObject> itemSlotShop;
    public List<string> slotCode;

    /// <summary>
    /// Backup of slots 0 to 2, written by SetItemDef and read back by GetItemDef.
    /// </summary>
    public List<string> slotCodeDef;

    public enum RefilType
    {
        HP = 1,
        MP = 2,
        All = 3
    }

    private CharacterBehavior player;

    /// <summary>
    /// Throttles the "Inventory Full" caution to one message per second.
    /// </summary>
    private bool delayShowText = false;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Invoke("CheckSlotItem", 0.5f);
        // player is cached here, so UseItem and the full-inventory text need Start to have run
        // first.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
    }

    public void CheckSlotItem()
    {
        for (int a = 0; a < slotCode.Count; a++)
        {
            // Empty slots hide their object. If a filled slot's name matches nothing in itemData,
            // its object keeps its previous state and icon.
            if (slotCode[a] == string.Empty)
            {
                itemSlot[a].SetActive(false);
            }
            else
            {
                MatchIconToSlot(slotCode[a], a);
            }
        }
    }

    void MatchIconToSlot(string _icon, int _index)
    {
        // The loop does not stop at the first match, so with duplicate names the last entry's icon
        // wins.
        for (int a = 0; a < itemData.Count; a++)
        {
            if (itemData[a].itemName == _icon)
            {
                itemSlot[_index].SetActive(true);
                itemSlot[_index].GetComponentInChildren<UI2DSprite>().sprite2D = itemData[a].itemIcon;
            }
        }
    }

    public void CheckSlotItemShop()
    {
        for (int a = 0; a < slotCode.Count; a++)
        {
            if (slotCode[a] == string.Empty)
            {
                itemSlotShop[a].SetActive(false);
            }
            else
            {
                MatchIconToSlotShop(slotCode[a], a);
            }
        }
    }

    public void MatchIconToSlotShop(string _icon, int _index)
    {
        for (int a = 0; a < itemData.Count; a++)
        {
            if (itemData[a].itemName == _icon)
            {
                itemSlotShop[_index].SetActive(true);
                itemSlotShop[_index].GetComponentInChildren<UI2DSprite>().sprite2D = itemData[a].itemIcon;
            }
        }
    }

    /// <summary>
    /// Slot buttons I, II and III map to slotCode indices 0, 1 and 2.
    /// </summary>
    public void UseItemSlotI()
    {
        if(slotCode[0] == string.Empty)
        {
            return;
        }

        // Items work only in battle mode; in town mode a caution text is shown
        // instead.
        if(ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
        {
            UseItem(0);
        }
        else
        {
            TextDamage.Instance.SpawnText("Caution", "Can't Use Item In Town", GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position);
        }
        
    }

    public void UseItemSlotII()
    {
        if (slotCode[1] == string.Empty)
        {
            return;
        }

        if (ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
        {
            UseItem(1);
        }
        else
        {
            TextDamage.Instance.SpawnText("Caution", "Can't Use Item In Town", GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position);
        }
    }

    public void UseItemSlotIII ()
    {
        if (slotCode[2] == string.Empty)
        {
            return;
        }

        if (ButtonController.Instance.controlMode == ButtonController.ControllerMode.BattleMode)
        {
            UseItem(2);
        }
        else
        {
            TextDamage.Instance.SpawnText("Caution", "Can't Use Item In Town", GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>().position);
        }
    }

    void UseItem(int index)
    {
        // A dead player consumes nothing, and the slot stays filled.
        if (player.BehaviorState.IsDead)
        {
            return;
        }

        for (int a = 0; a < itemData.Count; a++)
        {
            if (slotCode[index] == itemData[a].itemName)
            {
                if (itemData[a].refilType == RefilType.HP)
                {
                    if (itemData[a].refilPercent)
                    {
                        // Percent refill is floored. Example: hpMax 255 and amountRefil 30 give
                        // 255 × 0.30 = 76.5, floored to 76, so "76" is shown and 76 is healed.
                        float tempRefil = Mathf.FloorToInt(player.hpMax * (itemData[a].amountRefil / 100f));
                        TextDamage.Instance.SpawnText("Heal", tempRefil.ToString(), player.transform.position);
                        player.Healing((int)tempRefil);

                        Instantiate(itemData[a].effectItem, player.transform.position, Quaternion.identity); 
                    }
                    else
                    {
                        TextDamage.Instance.SpawnText("Heal", itemData[a].amountRefil.ToString(), player.transform.position);
                        player.Healing(itemData[a].amountRefil);

                        Instantiate(itemData[a].effectItem, player.transform.position, Quaternion.identity); 
                    }
                }
                else if (itemData[a].refilType == RefilType.MP)
                {
                    if (itemData[a].refilPercent)
                    {
                        float tempRefil = Mathf.FloorToInt(player.mpMax * (itemData[a].amountRefil / 100f));
                        TextDamage.Instance.SpawnText("Heal-MP", tempRefil.ToString(), player.transform.position);
                        player.HealingMP((int)tempRefil);

                        Instantiate(itemData[a].effectItem, player.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        TextDamage.Instance.SpawnText("Heal-MP", itemData[a].amountRefil.ToString(), player.transform.position);
                        player.HealingMP(itemData[a].amountRefil);

                        Instantiate(itemData[a].effectItem, player.transform.position, Quaternion.identity);
                    }
                }
                else if (itemData[a].refilType == RefilType.All)
                {
                    // The same percentage is applied to each pool separately. The MP text is drawn
                    // 0.5 units lower so it does not overlap the HP text, and the effect is
                    // spawned once after both refills.
                    if (itemData[a].refilPercent)
                    {
                        float tempRefilHp = Mathf.FloorToInt(player.hpMax * (itemData[a].amountRefil / 100f));
                        float tempRefilMp = Mathf.FloorToInt(player.mpMax * (itemData[a].amountRefil / 100f));

                        TextDamage.Instance.SpawnText("Heal", tempRefilHp.ToString(), player.transform.position);
                        player.Healing((int)tempRefilHp);

                        TextDamage.Instance.SpawnText("Heal-MP", tempRefilMp.ToString(), new Vector3(player.transform.position.x, player.transform.position.y - 0.5f, player.transform.position.z));
                        player.HealingMP((int)tempRefilMp);
                    }
                    else
                    {
                        TextDamage.Instance.SpawnText("Heal", itemData[a].amountRefil.ToString(), player.transform.position);
                        player.Healing(itemData[a].amountRefil);

                        TextDamage.Instance.SpawnText("Heal-MP", itemData[a].amountRefil.ToString(), new Vector3(player.transform.position.x, player.transform.position.y - 0.5f, player.transform.position.z));
                        player.HealingMP(itemData[a].amountRefil);
                    }

                    Instantiate(itemData[a].effectItem, player.transform.position, Quaternion.identity);
                }

                // The slot is emptied only after a matching itemData entry is applied, and the
                // break stops at that first match. A slot whose name matches no entry is never
                // cleared.
                slotCode[index] = string.Empty;
                CheckSlotItem();

                break;
            }
        }
    }

    /// <summary>
    /// Puts the name into the first empty slot and destroys the pickup object. When every slot is
    /// full, the pickup stays in the world and a caution text appears instead.
    /// </summary>
    public void AddItemToSlot(string _itemName, GameObject itemOBJ)
    {
        for (int a = 0; a < slotCode.Count; a++)
        {
            if (slotCode[a] == string.Empty)
            {
                SoundManagerA.Instance.PlayingSound("UsableGet");

                slotCode[a] = _itemName;
                Destroy(itemOBJ);
                CheckSlotItem();
                return;
            }
        }

        if (delayShowText == false)
        {
            // Cancelling first keeps only one reset pending. While delayShowText is true, further
            // full-inventory attempts show nothing.
            CancelInvoke("TurnoffDelayText");
            Invoke("TurnoffDelayText", 1);
            TextDamage.Instance.SpawnText("Caution", "Inventory Full", player.transform.position);
            delayShowText = true;
        }
    }

    /// <summary>
    /// Shop purchase path with no sound and no pickup object. It returns false when full so the
    /// caller can react, and it refreshes the battle bar, not the shop slots.
    /// </summary>
    public bool AddItemToSlotShop(string _itemName)
    {
        for (int a = 0; a < slotCode.Count; a++)
        {
            if (slotCode[a] == string.Empty)
            {
                slotCode[a] = _itemName;
                CheckSlotItem();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Overwrites the slot whatever it held.
    /// </summary>
    public void ReplaceItem(string _itemName, int _indexSlot)
    {
        slotCode[_indexSlot] = _itemName;
        CheckSlotItem();
    }

    void TurnoffDelayText()
    {
        delayShowText = false;
    }

    /// <summary>
    /// Returns null for a name that is not in itemData.
    /// </summary>
    public Sprite ConvertNameToIcon(string _itemName)
    {
        for (int a = 0; a < itemData.Count; a++)
        {
            if (_itemName == itemData[a].itemName)
            {
                return itemData[a].itemIcon;
            }
        }

        return null;
    }

    public Sprite ConvertNameToIconHigh(string _itemName)
    {
        for (int a = 0; a < itemData.Count; a++)
        {
            if (_itemName == itemData[a].itemName)
            {
                return itemData[a].itemIconHigh;
            }
        }

        return null;
    }

    /// <summary>
    /// Only indices 0 to 2 are copied, so slotCode and slotCodeDef each need at least three
    /// entries.
    /// </summary>
    public void SetItemDef()
    {
        slotCodeDef[0] = slotCode[0];
        slotCodeDef[1] = slotCode[1];
        slotCodeDef[2] = slotCode[2];
    }

    public void GetItemDef()
    {
        slotCode[0] = slotCodeDef[0];
        slotCode[1] = slotCodeDef[1];
        slotCode[2] = slotCodeDef[2];
        CheckSlotItem();
    }
}
