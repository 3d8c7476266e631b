/*
 * Tile whose mark and sorting-layer hooks are both empty, so it ignores those changes.
 */
using UnityEngine;

public class Tombstone : BaseTile
{
    public Tombstone()
    {
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
    }

    protected override void OnSetSortingLayer(string layerName)
    {
    }
}
