/*
 * Moves the object back and forth along direction around the local position captured in Awake. It
 * follows a sine wave whose peak offset is amplitude and whose period is cycleDuration seconds of
 * unscaled time.
 */
using UnityEngine;
using System.Collections;
using AdvancedInspector;

[AdvancedInspector(true)]
public class SineAnimator : MonoBehaviour
{
    private Vector3 startPosition;
    private Coroutine sineAnimation;

    private bool isAnimating;

    public bool startOnEnable = true;
    public float cycleDuration = 0.5f;
    public float amplitude = 1f;

    public Vector3 direction = Vector3.right;
    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    private void OnEnable()
    {
        if (startOnEnable)
        {
            StartAnimation();
        }
    }

    [Inspect(1)]
    public void StartAnimation()
    {
        if (sineAnimation != null)
        {
            StopCoroutine(sineAnimation);
        }
        sineAnimation = StartCoroutine(_SineAnimation());
    }

    [Inspect(1)]
    public void StopAnimation()
    {
        // Only clears the flag; the loop ends on its next frame and leaves the object at its last
        // offset.
        isAnimating = false;
    }

    public IEnumerator _SineAnimation()
    {
        isAnimating = true;
        float time = 0;
        while (isAnimating)
        {
            time += Time.unscaledDeltaTime;
            // With cycleDuration 0.5 and amplitude 1, the offset peaks at +1 after 0.125 s and is
            // back at 0 after 0.25 s.
            transform.localPosition = startPosition + direction * amplitude * Mathf.Sin(time / cycleDuration * 2f * Mathf.PI);
            yield return null;
        }
        sineAnimation = null;
    }
}
