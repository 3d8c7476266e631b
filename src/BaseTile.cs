/*
 * Grid tile that sinks when marked passed and fades in edge shadows toward raised neighbours using
 * DOTween. Start records the resting position and builds four shadow sprites from a prefab, so it
 * must run before any marking or shadow call. Neighbours read the IsPassedBy flag that
 * MarkPassedBy sets, and OnEventOtherMarked updates one shadow when a neighbour changes.
 */
using DG.Tweening;
using UnityEngine;

public abstract class BaseTile : MonoBehaviour
{
	/// <summary>
	/// Start multiplies this by localScale.x, so at scale 2 the tile sinks 1.12 units.
	/// </summary>
	public const float UP_HEIGHT = 0.56f;
	public const float FADE_TIME = 0.3F;
	public const string SORTING_LAYER_TILE = "Tile";
	public const string SORTING_LAYER_TILE_UP = "TileUp";
	public const int BASE_TILE_ORDER_IN_LAYER = 100;

	[SerializeField] public SpriteRenderer tile;

	[SerializeField] public GameObject shadowPrefab;
	private SpriteRenderer shadowUp;
	private SpriteRenderer shadowDown;
	private SpriteRenderer shadowLeft;
	private SpriteRenderer shadowRight;

	public int row;
	public int col;

	/// <summary>
	/// Both tweens in MarkPassedBy target this y, so moving the tile after Start makes it return to
	/// the old height.
	/// </summary>
	Vector2 originPosition;
	float sinkHeight;

	public bool IsBlank { get; set; }
	public bool IsPassedBy { get; set; }

	protected void Start()
	{
		originPosition = transform.position;
		sinkHeight = UP_HEIGHT * transform.localScale.x;
		var shadow = Instantiate(shadowPrefab, transform);
		shadowUp = shadow.transform.Find("ShadowUp").GetComponent<SpriteRenderer>();
		shadowDown = shadow.transform.Find("ShadowDown").GetComponent<SpriteRenderer>();
		shadowLeft = shadow.transform.Find("ShadowLeft").GetComponent<SpriteRenderer>();
		shadowRight = shadow.transform.Find("ShadowRight").GetComponent<SpriteRenderer>();
		SetColorAlpha(shadowUp, 0);
		SetColorAlpha(shadowDown, 0);
		SetColorAlpha(shadowLeft, 0);
		SetColorAlpha(shadowRight, 0);

		// Nine orders above the tile sprite, so the shadows draw over it.
		shadowUp.sortingOrder = tile.sortingOrder+9;
		shadowDown.sortingOrder = tile.sortingOrder+9;
		shadowLeft.sortingOrder = tile.sortingOrder+9;
		shadowRight.sortingOrder = tile.sortingOrder+9;
	}

	public void SetCellPosition(int row, int col)
	{
		this.row = row;
		this.col = col;
	}

	public void MarkPassedBy(bool isMark, BaseTile[] surroundingTiles)
	{
		// Set first so the subclass hook and later neighbour checks see the new state.
		IsPassedBy = isMark;
		OnMarkPassedBy(isMark);
		if (isMark)
		{
			transform.DOMoveY(originPosition.y - sinkHeight, 0.2f);
			ShowShadowOnConditions(surroundingTiles);
		}
		else
		{
			transform.DOMoveY(originPosition.y, 0.2f);
			HideShadowAll();
		}
	}
	protected abstract void OnMarkPassedBy(bool isMark);

	private void SetSortingLayer(string layerName, int shadowOrder)
	{
		tile.sortingLayerName = layerName;
		OnSetSortingLayer(layerName);
	}

	protected abstract void OnSetSortingLayer(string layerName);

	/// <summary>
	/// Alpha is an int, so only 0 (transparent) and 1 (opaque) are useful values.
	/// </summary>
	public static void SetColorAlpha(SpriteRenderer spriteRenderer, int a)
	{
		var color = spriteRenderer.color;
		color.a = a;
		spriteRenderer.color = color;
	}

	public void HideShadowAll()
	{
		shadowUp.DOFade(0, FADE_TIME);
		shadowDown.DOFade(0, FADE_TIME);
		shadowLeft.DOFade(0, FADE_TIME);
		shadowRight.DOFade(0, FADE_TIME);
	}

	/// <summary>
	/// The array needs at least four entries, read as up, down, left, right. A null entry marks a
	/// grid edge and leaves that shadow untouched, and a passed neighbour gets no shadow.
	/// </summary>
	public void ShowShadowOnConditions(BaseTile[] surroundingTiles)
	{
		if (surroundingTiles[0] != null && !surroundingTiles[0].IsPassedBy)
		{
			shadowUp.DOFade(1, FADE_TIME);
		}

		if (surroundingTiles[1] != null && !surroundingTiles[1].IsPassedBy)
		{
			shadowDown.DOFade(1, FADE_TIME);
		}

		if (surroundingTiles[2] != null && !surroundingTiles[2].IsPassedBy)
		{
			shadowLeft.DOFade(1, FADE_TIME);
		}

		if (surroundingTiles[3] != null && !surroundingTiles[3].IsPassedBy)
		{
			shadowRight.DOFade(1, FADE_TIME);
		}
	}

	public void OnEventOtherMarked(Direction directionOnOtherTile, bool isMarked, int row, int col)
	{
		// A marked neighbour has sunk too, so the shared edge needs no shadow. For example, a
		// passed tile told of an unmarked UP neighbour fades shadowDown to 1.
		var alpha = isMarked ? 0 : 1;
		//不处理未走过的
		if (!IsPassedBy)
		{
			// Only a passed (sunk) tile casts shadows; a raised tile keeps every shadow hidden.
			alpha = 0;
		}
		switch (directionOnOtherTile)
		{
			case Direction.UP:
				shadowDown.DOFade(alpha, FADE_TIME);
				break;
			case Direction.DOWN:
				shadowUp.DOFade(alpha, FADE_TIME);
				break;
			case Direction.LEFT:
				shadowRight.DOFade(alpha, FADE_TIME);
				break;
			case Direction.RIGHT:
				shadowLeft.DOFade(alpha, FADE_TIME);
				break;
		}
	}
}
