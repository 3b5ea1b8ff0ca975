/*
 * Makes a UI element pulse for attention. OnEnable finds a child Image named "UIFlashFX" once and
 * stores its start position, then starts a coroutine. Every Interval seconds that coroutine fades
 * the child in and out, slides it across the element, and pulses the element's scale.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFlashFX : MonoBehaviour
{
    public float Duration;
    public float Interval;
    Image mFlashFX;

    private Vector2 mFXInitPos;

    void OnEnable()
    {
        if (mFlashFX == null)
        {
            var fx = transform.Find("UIFlashFX");
            if (fx != null)
            {
                mFlashFX = fx.GetComponent<Image>();
                mFXInitPos = (fx as RectTransform).anchoredPosition;
            }
        }
        if (mFlashFX != null)
        {
            StartCoroutine(CRFX());
        }
    }

    IEnumerator CRFX()
    {
        // A random 0 to 1 second delay keeps several instances from pulsing in unison.
        yield return new WaitForSeconds(Random.Range(0, 1.0f));
        while (true)
        {
            // Old tweens are killed first so that cycles don't stack when Interval is shorter than
            // Duration.
            DOTween.Kill(mFlashFX);
            mFlashFX.color = new Color(1, 1, 1, 0);
            // With Duration 1, alpha rises from 0 to 0.8 in 0.5 s and falls back in 0.5 s.
            mFlashFX.DOFade(0.8f, Duration / 2).SetLoops(2, LoopType.Yoyo);

            DOTween.Kill(mFlashFX.rectTransform);
            mFlashFX.rectTransform.anchoredPosition = mFXInitPos;
            // The child slides from its start position to the mirrored point, which is that
            // position negated.
            mFlashFX.rectTransform.DOAnchorPos(-mFXInitPos, Duration);

            DOTween.Kill(transform);
            transform.DOScale(1.1f, Duration / 2).SetEase(Ease.OutCubic).SetLoops(2, LoopType.Yoyo);
            yield return new WaitForSeconds(Interval);
        }
    }
}
