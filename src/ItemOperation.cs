using UnityEngine;
using DG.Tweening;

/// <summary>
/// The moves of a board tile: sliding into a merge, falling, and a new tile taking its cell.
/// </summary>
public class ItemOperation : MonoBehaviour
{
    // One step of a merge slide, GameController's movetime.
    private const float StepTime = 0.1f;

    public void ItemMoveAnimation(Vector3 pos, int steps)
    {
        transform.DOLocalMove(pos, StepTime).SetDelay(steps * StepTime);
    }

    // Done within the 0.5 s that ItemsDrop waits.
    public void CurrentItemDrop(Vector3 pos)
    {
        transform.DOLocalMove(pos, 0.3f);
    }

    // A new tile takes its cell on the board and slides there.
    public void ItemMove(int row, int column, Vector3 pos)
    {
        Item item = GetComponent<Item>();
        item.itemRow = row;
        item.itemColumn = column;
        GameController.instance.allItems[row, column] = item;
        transform.DOLocalMove(pos, 0.2f);
    }
}
