/*
 * Floor tile with a light overlay one order above it; marking it fades the light out over
 * FADE_TIME, and unmarking fades it back in.
 */
using DG.Tweening;
using UnityEngine;

public class Tile : BaseTile
{
    [SerializeField]
    private SpriteRenderer tileLight;

    private void Start()
    {
        base.Start();
        // The light starts fully opaque, so an unmarked tile shows it from the start.
        SetColorAlpha(this.tileLight, 1);
        this.tileLight.sortingOrder = this.tile.sortingOrder + 1;
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
        if (isMark)
        {
            this.tileLight.DOFade(0, FADE_TIME);
        }
        else
        {
            this.tileLight.DOFade(1, FADE_TIME);
        }
    }

    protected override void OnSetSortingLayer(string layerName)
    {
        this.tileLight.sortingLayerName = layerName;
    }
}
