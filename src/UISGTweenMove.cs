/*
 * Slides this RectTransform between two anchored positions with DOTween: Show snaps to from and
 * tweens to to, Hide does the reverse, each over time seconds, then runs an optional callback.
 * Awake must cache the RectTransform before either call.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class UISGTweenMove : MonoBehaviour{
    RectTransform content;
    public Vector2 from, to;
    public float time;

    void Awake () {
       content = GetComponent<RectTransform>();
    }
    public RectTransform Content
    {
        get
        {
            return content;
        }
    }

    public void Show(Action onFinish = null)
    {
        content.anchoredPosition = from;
        content.DOAnchorPos(to, time).OnComplete(() => { if (onFinish != null) onFinish(); });
    }
    public void Hide(Action onFinish = null)
    {
        content.anchoredPosition = to;
        content.DOAnchorPos(from, time).OnComplete(() => { if (onFinish != null) onFinish(); });
    }
}
