using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;

/// <summary>
/// A container class for a scaling animation for the ScaleAnimator.
/// </summary>
public struct ScaleAnimation
{
    /// <summary>
    /// The scaling value to be animated.
    /// </summary>
    public Vector3 scale;

    /// <summary>
    /// The time to animate for.
    /// </summary>
    public float duration;

    /// <summary>
    /// An action that gets called when finished.
    /// </summary>
    public Action OnComplete;

    public ScaleAnimation(Vector3 scale, float duration, Action onComplete)
    {
        this.scale = scale;
        this.duration = duration;
        OnComplete = onComplete;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        return string.Format("[ScaleAnimator scale={0}, duration={1}, onComplete={2}]", scale, duration, OnComplete);
    }
}

/// <summary>
/// Animates the scale of the component.
/// </summary>
[AdvancedInspector(true)]
public class ScaleAnimator : MonoBehaviour
{
    /// <summary>
    /// This is the default animation curve that gets applied to animations.
    /// </summary>
    public AnimationCurve animationCurve;

    /// <summary>
    /// A coroutine that is running the scaling animation.
    /// </summary>
    private Coroutine animateScale;

    /// <summary>
    /// The scaled up value. Assign it at will.
    /// </summary>
    public Vector3 bigScale = Vector3.one * 1.5f;

    /// <summary>
    /// The scaled down value. Assign it according to your preference.
    /// </summary>
    public Vector3 smallScale = Vector3.one;

    /// <summary>
    /// The duration of an entire cycle of inflation and deflation.
    /// </summary>
    public float duration = 0.5f;

    /// <summary>
    /// The queue with animations that should be done.
    /// </summary>
    private Queue<ScaleAnimation> animationsQueue = new Queue<ScaleAnimation>();

    /// <summary>
    /// One cycle of inflation/deflation for smallScale and bigScale.
    /// </summary>
    [Inspect(1)]
    public void Inflate()
    {
        // Clearing first drops queued steps from earlier calls. Each half takes duration / 2, so a
        // full cycle takes duration, e.g. 0.25 s up and 0.25 s down for 0.5.
        ClearQueue();
        AnimateScale(bigScale, duration * 0.5f);
        EnqueueScale(smallScale, duration * 0.5f);
    }

    /// <summary>
    /// Begins inflation/deflation cycles for smallScale and bigScale.
    /// </summary>
    [Inspect(1)]
    public void StartInflating()
    {
        ClearQueue();
        AnimateScale(bigScale, duration * 0.5f);
        // StartInflating is the completion callback of the down step, so the cycle repeats until
        // another call clears the queue.
        EnqueueScale(smallScale, duration * 0.5f, StartInflating);
    }

    /// <summary>
    /// Stops inflation/deflation cycles and deflates to smallScale in half the duration.
    /// </summary>
    [Inspect(1)]
    public void StopInflating()
    {
        // Replacing the running animation stops its coroutine before the completion callback, so a
        // pending restart never fires.
        ClearQueue();
        AnimateScale(smallScale, duration * 0.5f);
    }

    /// <summary>
    /// Animates the scale of the component with a duration and a callback for when it finished.
    /// </summary>
    /// <param name="scale">The scale.</param>
    /// <param name="duration">The duration.</param>
    /// <param name="onComplete">An action to call when the animation finishes.</param>
    public void AnimateScale(Vector3 scale, float duration, Action onComplete = null)
    {
        AnimateScale(new ScaleAnimation(scale, duration, onComplete));
    }

    /// <summary>
    /// Animates the scale of the component with by a ScaleAnimation.
    /// </summary>
    /// <param name="animation">The animation to play.</param>
    public void AnimateScale(ScaleAnimation animation)
    {
        // The running animation is cancelled but the queue is kept, so this animation plays first
        // and the queued steps follow it.
        CancelAnimation(false);
        animateScale = StartCoroutine(_AnimateScale(animation));
    }

    public void CancelAnimation(bool clearQueue)
    {
        if (animateScale != null)
        {
            StopCoroutine(animateScale);
        }
        if (clearQueue)
        {
            ClearQueue();
        }
    }

    /// <summary>
    /// Animates the scale of the component with the ScaleAnimation struct.
    /// </summary>
    /// <param name="animation">The animation to play.</param>
    /// <returns></returns>
    private IEnumerator _AnimateScale(ScaleAnimation animation)
    {
        float time = 0;
        // Starting from the current scale lets an interrupted animation continue without a jump.
        Vector3 startScale = transform.localScale;
        while(time < animation.duration)
        {
            // The curve is sampled at normalized time 0..1; if it does not reach 1 at time 1, the
            // exact assignment after the loop snaps to the target.
            transform.localScale = Vector3.Lerp(startScale, animation.scale, animationCurve.Evaluate(time / animation.duration));
            // Unscaled time keeps the animation running while timeScale is 0.
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        transform.localScale = animation.scale;
        // Cleared before the next step starts, so CancelAnimation does not stop this finishing
        // coroutine and the new handle is kept.
        animateScale = null;
        // The next queued step starts before this step's callback, so a callback that clears or
        // replaces the animation acts on the step already running.
        if (animationsQueue.Count > 0)
        {
            AnimateScale(animationsQueue.Dequeue());
        }
        if (animation.OnComplete != null)
        {
            animation.OnComplete();
        }
    }

    public void EnqueueScale(Vector3 scale, float duration, Action onComplete = null)
    {
        animationsQueue.Enqueue(new ScaleAnimation(scale, duration, onComplete));
    }

    public void ClearQueue()
    {
        animationsQueue.Clear();
    }
}
