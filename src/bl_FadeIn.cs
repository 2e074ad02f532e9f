/*
 * Tweens an Image's alpha over one second with DOTween, either to fully transparent or to a fixed
 * partial opacity, then runs the optional callback.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class bl_FadeIn
{
    public void FadeIn(Image fade, Action onComplete)
    {
        fade.DOFade(0, 1f).OnComplete(() => { if (onComplete != null) { onComplete(); } });
    }

    public void FadeOut(Image fade, Action onComplete)
    {
        fade.DOFade(0.627451f, 1f).OnComplete(() => { if (onComplete != null) { onComplete(); } });
    }
}
