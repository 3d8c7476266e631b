/*
 * Horizontal one-way tile drawn with upper and lower tooth sprites layered over the base tile.
 * Marking it passed swaps both teeth to their marked sprites, and unmarking swaps them back.
 */
using UnityEngine;

public class OneWayH : BaseTile
{
    /// <summary>
    /// 上牙齿层级增加值
    /// </summary>
    public const int ORDER_IN_LAYER_PLUS_UP = 1;
    /// <summary>
    /// 下牙齿层级增加值
    /// </summary>
    public const int ORDER_IN_LAYER_PLUS_DOWN = 6;

    [SerializeField]
    public SpriteRenderer toothUp;
    [SerializeField]
    public SpriteRenderer toothDown;
    [SerializeField]
    public Sprite[] toothUpSprites;
    [SerializeField]
    public Sprite[] toothDownSprites;

    private void Start()
    {
        base.Start();
        // Example: with a tile order of 10, the upper tooth draws at 11 and the lower tooth at 16.
        this.toothUp.sortingOrder = this.tile.sortingOrder + ORDER_IN_LAYER_PLUS_UP;
        this.toothDown.sortingOrder = this.tile.sortingOrder + ORDER_IN_LAYER_PLUS_DOWN;
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
        // Index 0 is the marked sprite and index 1 the unmarked one, so each array needs at least
        // two entries.
        this.toothUp.sprite = isMark ? toothUpSprites[0] : toothUpSprites[1];
        this.toothDown.sprite = isMark ? toothDownSprites[0] : toothDownSprites[1];
    }

    protected override void OnSetSortingLayer(string layerName)
    {
        this.toothUp.sortingLayerName = layerName;
        this.toothDown.sortingLayerName = layerName;
    }
}
