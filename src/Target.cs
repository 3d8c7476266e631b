/*
 * Target tile that sinks in two stages as the level is played. SinkTop lowers the top image once
 * half or fewer of the cells still need marking. SinkMiddle lowers the top and middle images
 * together and fades the shadow; after that, CanStandingOn returns true. SinkState goes from 0
 * toward 2 and never decreases, so each stage plays at most once.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Target : BaseTile
{
    /// <summary>
    /// 沉下高度
    /// </summary>
    public const float SINK_HEIGHT = 0.41f;

    [SerializeField]
    public SpriteRenderer topImg;
    [SerializeField]
    public SpriteRenderer middleImg;
    [SerializeField]
    public SpriteRenderer bottomImg;
    [SerializeField]
    public SpriteRenderer topShadow;

    private float targetSinkHeight;

    public Target()
    {
    }

    /// <summary>
    /// 沉陷状态
    /// </summary>
    /// <value>The state of the sink.</value>
    public int SinkState { get; private set; }

    private void Start()
    {
        // The sink distance scales with the tile's x scale: a scale of 2 gives 0.82 world units
        // for each drop.
        targetSinkHeight = this.transform.localScale.x * SINK_HEIGHT;
        var tileOrder = this.tile.sortingOrder;
        // These images draw below the tile: with a tile order of 10, the middle draws at 9, the
        // top at 8 and the shadow at 7.
        this.middleImg.sortingOrder = tileOrder - 1;
        this.topImg.sortingOrder = tileOrder - 2;
        this.topShadow.sortingOrder = tileOrder - 3;
    }

    protected override void OnMarkPassedBy(bool isMark)
    {
    }

    protected override void OnSetSortingLayer(string layerName)
    {
    }

    /// <summary>
    /// 沉陷顶层（半陷状态）
    /// </summary>
    /// <param name="totalNeedMarkCells">Total need mark cells.</param>
    /// <param name="leftCells">Left cells.</param>
    public void SinkTop(int totalNeedMarkCells, int leftCells)
    {
        if (SinkState >= 1)
        {
            return;
        }
        // The float cast avoids integer division: 4 of 10 left gives 0.4 and sinks, while 6 of 10
        // gives 0.6 and waits. A total of 0 yields NaN or infinity, which fails the check.
        float leftRatio = leftCells / (float)totalNeedMarkCells;
        if (leftRatio <= 0.5f)
        {
            SinkState = 1;
            this.topImg.transform.DOMoveY(this.topImg.transform.position.y - targetSinkHeight, 0.5f);
            SoundManager.StoneSound();
        }
    }

    /// <summary>
    /// 沉陷中间层（全陷状态）
    /// </summary>
    /// <param name="onComplete">On complete.</param>
    public void SinkMiddle(Action onComplete)
    {
        if (SinkState >= 2)
        {
            return;
        }

        SinkState = 2;

        // The top image drops by the same height again, so after both stages it sits two heights
        // down; if SinkTop never ran, it sits one height down.
        this.topImg.transform.DOMoveY(this.topImg.transform.position.y - targetSinkHeight, 0.65f);
        // onComplete runs when the 0.65 s middle tween ends, and a null callback is skipped.
        this.middleImg.transform.DOMoveY(this.middleImg.transform.position.y - targetSinkHeight, 0.65f).OnComplete(() =>
        {
            onComplete?.Invoke();
        });
        topShadow.DOFade(0, FADE_TIME);
        SoundManager.StoneSound();
    }

    /// <summary>
    /// 是否可以站上去
    /// </summary>
    /// <returns><c>true</c> if this instance can standing on; otherwise, <c>false</c>.</returns>
    public bool CanStandingOn()
    {
        return SinkState == 2;
    }
}
