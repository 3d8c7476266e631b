/*
 * Slides a UI element in from the right with a small overshoot bounce, and slides it back out to
 * the right. Awake records the starting anchored X, and both methods treat it as the rest point.
 * Show and Dismiss each build a new sequence, kill the one held in seq and store the new one, so
 * only the latest animation moves the element.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class BounceRightAnim : MonoBehaviour
{
    private float originX;
    private RectTransform rectTransform;
    public float length = 230;
    public float distance = 30;
    public float delayTime = 0.8f;

    Sequence seq;

    // Use this for initialization
    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        originX = rectTransform.anchoredPosition.x;
    }

    public void Show(Action callback)
    {
        Sequence sequence = DOTween.Sequence();

        // With the defaults (length 230, distance 30, delayTime 0.8), the element jumps to +230 in
        // 0.1s. It overshoots to -30 over 0.4s, comes back to +10 over 0.2s and settles at 0 over
        // 0.2s, for 0.9s in total.
        sequence.Append(rectTransform.DOAnchorPosX(originX + length, 0.1f));
        sequence.Append(rectTransform.DOAnchorPosX(originX - distance, delayTime / 4 * 2).SetEase(Ease.OutQuart));
        sequence.Append(rectTransform.DOAnchorPosX(originX + distance / 3, delayTime / 4).SetEase(Ease.InOutCubic));
        sequence.Append(rectTransform.DOAnchorPosX(originX, delayTime / 4).SetEase(Ease.InQuad));
        sequence.AppendCallback(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });

        // The old sequence is killed so two tweens never drive anchoredPosition at the same time.
        // A killed sequence does not reach its callback step.
        if (seq != null) seq.Kill();
        seq = sequence;
    }

    /// <summary>
    /// 显示动画消失的方法
    /// </summary>
    public void Dismiss(TweenCallback action)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(rectTransform.DOAnchorPosX(originX + length, 0.2f).SetEase(Ease.OutQuart));
        // The action runs only if the slide completes, because DOTween's Kill does not fire
        // OnComplete by default.
        if (action != null) sequence.OnComplete(action);
        if (seq != null) seq.Kill();
        seq = sequence;
    }
}
