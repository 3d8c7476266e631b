/*
 * Vertical one-way tile with a single tooth sprite drawn six orders above the tile. The tooth
 * swaps between its marked and unmarked sprites.
 */
using UnityEngine;

public class OneWayV : BaseTile
{
    /// <summary>
    /// 下牙齿层级增加值
    /// </summary>
    public const int ORDER_IN_LAYER_PLUS_DOWN = 6;

    [SerializeField]
    public SpriteRenderer tooth;
    [SerializeField]
    public Sprite[] toothSprites;

    private void Start()
    {
        base.Start();
        this.tooth.sortingOrder = this.tile.sortingOrder + ORDER_IN_LAYER_PLUS_DOWN;
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
        // Index 0 shows when the tile is marked and index 1 when it is not.
        this.tooth.sprite = isMark ? toothSprites[0] : toothSprites[1];
    }

    protected override void OnSetSortingLayer(string layerName)
    {
        this.tooth.sortingLayerName = layerName;
    }
}
