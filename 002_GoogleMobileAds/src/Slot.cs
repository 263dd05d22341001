/*
 * Shows an inventory slot's icon and count, taken either from an Item or from a raw icon, count
 * and consumable flag. The counter appears only for consumables, is blank for negative counts, and
 * is red at zero or below and white above zero. SetDrag fades the slot to half alpha while it is
 * dragged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour
{
    public Item item { get; protected set; }
    public Image image;
    public GameObject slotCounter;
    public Text txtCounter;
    public CanvasGroup canvasGroup;

    public void Init(Item _item)
    {
        item = _item;

        // A null item only clears the stored item; the icon and counter keep their previous
        // display.
        if (_item != null)
        {
            if (canvasGroup != null) canvasGroup.alpha = 1;
            if (image != null) image.sprite = _item.icon;
            UpdateCounter();
        }
    }

    public void Init(Sprite _icon, int _count, bool _consumable)
    {
        item = null;

        if (canvasGroup != null) canvasGroup.alpha = 1;
        if (image != null) image.sprite = _icon;
        UpdateCounter(_count, _consumable);
    }

    public void SetDrag(bool _drag)
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = _drag ? 0.5f : 1;
        }
    }

    public void UpdateCounter()
    {
        if (slotCounter != null && item != null)
        {
            slotCounter.gameObject.SetActive(item.consumable);
            txtCounter.text = (item.count >= 0) ? item.count.ToString() : string.Empty;
            txtCounter.color = item.count > 0 ? Color.white : Color.red;
        }
    }

    public void UpdateCounter(int _count, bool _consumable)
    {
        if (slotCounter != null)
        {
            slotCounter.gameObject.SetActive(_consumable);
            txtCounter.text = (_count >= 0) ? _count.ToString() : string.Empty;
            txtCounter.color = _count > 0 ? Color.white : Color.red;
        }
    }
}
