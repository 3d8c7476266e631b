/*
 * Tile that draws its canvas one sorting order above its own sprite and leaves the mark and
 * sorting-layer hooks empty.
 */
using UnityEngine;

public class AutoTurn : BaseTile
{
	[SerializeField] private Canvas canvas;
	void Start()
	{
		var oldOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
		canvas.sortingOrder = oldOrder+1;
	}
	
	protected override void OnMarkPassedBy(bool isMark)
	{
	}

	protected override void OnSetSortingLayer(string layerName)
	{
	}
}
