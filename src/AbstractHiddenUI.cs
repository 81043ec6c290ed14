using System.Collections;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Base of the animated UI pieces. Show activates the object and moves Shown to 1, Hide moves it
/// to 0 and then deactivates the object; both run over duration seconds of unscaled time, Shown
/// changing linearly, and each one stops the other. Subclasses turn Shown into a look, shaping it
/// with animationCurve where they want an eased path.
/// </summary>
[AdvancedInspector(true)]
public abstract class AbstractHiddenUI : MonoBehaviour, IHiddenObject
{
    /// <summary>
    /// 0 is hidden and 1 is shown.
    /// </summary>
    public abstract float Shown { get; set; }

    /// <summary>
    /// Reference resolution of the canvas the hidden offsets are measured in.
    /// </summary>
    [SerializeField]
    protected Vector2 screenResolution = new Vector2(1920, 1080);

    [SerializeField]
    protected AnimationCurve animationCurve;

    public float duration = 0.3f;

    RectTransform rectTransform;

    Coroutine showing;

    Coroutine hiding;

    protected RectTransform GetRectTransform()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        return rectTransform;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        StopAnimations();
        showing = StartCoroutine(_Animate(1f, false));
    }

    public void Hide()
    {
        StopAnimations();
        // Nothing can run on an inactive object, and it is already out of sight.
        if (!gameObject.activeInHierarchy)
        {
            Shown = 0f;
            return;
        }
        hiding = StartCoroutine(_Animate(0f, true));
    }

    void StopAnimations()
    {
        if (showing != null)
        {
            StopCoroutine(showing);
            showing = null;
        }
        if (hiding != null)
        {
            StopCoroutine(hiding);
            hiding = null;
        }
    }

    IEnumerator _Animate(float target, bool deactivateAtEnd)
    {
        float start = Shown;
        float time = 0f;
        while (time < duration)
        {
            Shown = start + (target - start) * (time / duration);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        Shown = target;

        showing = null;
        hiding = null;
        if (deactivateAtEnd)
        {
            gameObject.SetActive(false);
        }
    }
}
