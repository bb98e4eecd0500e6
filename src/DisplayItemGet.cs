/*
 * Queues item-pickup notices and shows them one at a time. AddItemToList appends an entry and
 * refreshes the label from the queue head. The coroutine fades the window in and out, removes the
 * head, then shows the next entry if any remain. isShow keeps a second coroutine from starting,
 * and indexList tracks the queue length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisplayItemGet : MonoBehaviour
{


    public TweenAlpha itemDisplayWindow;

    public UILabel itemDetail;
    public UI2DSprite iconItem;

    public static DisplayItemGet Instance;

    [System.Serializable]
    public class DisplayList
    {
        public string itemName;
        public int amount;
        public Sprite iconItem;
    }

    public List<DisplayList> displayList;
    private int indexList;

    public bool isShow;




    void Start()
    {
        Instance = this;
    }




    public void AddItemToList(string _itemName, int _amount, Sprite _iconItem)
    {
        displayList.Add(new DisplayList());

        // Before Add, indexList equals the count, so here it indexes the new entry.
        displayList[indexList].itemName = _itemName;
        displayList[indexList].amount = _amount;
        displayList[indexList].iconItem = _iconItem;

        indexList++;

        SetDisplayItem();
    }


    public void SetDisplayItem()
    {
        // Reads the head rather than the newest entry, so calling this while a notice is up leaves
        // the visible text unchanged.
        itemDetail.text = displayList[0].amount.ToString() + " " + displayList[0].itemName;
        iconItem.sprite2D = displayList[0].iconItem;
        if (!isShow)
            StartCoroutine(DisplayItem());

    }

    public IEnumerator DisplayItem()
    {

        isShow = true;

        itemDisplayWindow.ResetToBeginning();
        itemDisplayWindow.PlayForward();

        // The window stays up for its fade duration plus half a second, so a 0.3 second fade holds
        // for 0.8 seconds.
        yield return new WaitForSeconds(itemDisplayWindow.duration + 0.5f);

        itemDisplayWindow.PlayReverse();

        yield return new WaitForSeconds(itemDisplayWindow.duration + 0.2f);

        displayList.RemoveAt(0);
        indexList--;


        yield return new WaitForSeconds(0.2f);

        isShow = false;
        if (indexList > 0)
        {
            SetDisplayItem();

        }

        yield return null;
    }

    public void DecreaseItemList()
    {
        displayList.RemoveAt(0);
        indexList--;
    }

}
