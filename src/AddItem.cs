using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A number of the queue. The head is drawn larger and can be dragged onto a tile to play it there.
/// </summary>
public class AddItem : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public int num;

    public void SetNumSprite(int num, bool isBig)
    {
        this.num = num;
        Sprite sp = Resources.Load<Sprite>("Texture/Game/Num/ocpviocn_" + num);
        if (sp != null)
        {
            GetComponent<Image>().sprite = sp;
        }
        setBig(isBig);
    }

    public void setBig(bool isBig)
    {
        transform.localScale = isBig ? Vector3.one * 1.2f : Vector3.one;
    }

    private bool IsHead()
    {
        return MainViews.Instance.readyList.Count > 0 && MainViews.Instance.readyList[0] == this;
    }

    // Only the head follows the pointer.
    public void OnDrag(PointerEventData eventData)
    {
        if (IsHead())
        {
            transform.position = eventData.position;
        }
    }

    // Back to its slot, and played onto the tile under it, if any (Item's trigger stores the cell).
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsHead())
        {
            return;
        }
        transform.localPosition = Vector3.zero;
        int row = ControlsBase<UserBaseControls>.Instance.getTriggerItemRow();
        int column = ControlsBase<UserBaseControls>.Instance.getTriggerItemColumn();
        if (row != -1 && column != -1 && GameController.instance.allItems[row, column] != null)
        {
            GameController.instance.allItems[row, column].CheckAroundBoom(true);
        }
    }
}
