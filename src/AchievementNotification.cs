using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievement toast: hidden from the start (its controller has subscribed by then), ShowAndHide
/// shows it and hides it again after hideTime seconds of unscaled time. A new call restarts the wait.
/// </summary>
public class AchievementNotification : MonoBehaviour
{
    public GameObject Icon;

    public GameObject CheckMark;

    public Text descriptionText;

    Coroutine hiding;

    void Start()
    {
        if (hiding == null)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowAndHide(float hideTime)
    {
        gameObject.SetActive(true);
        if (hiding != null)
        {
            StopCoroutine(hiding);
        }
        hiding = StartCoroutine(_HideLater(hideTime));
    }

    IEnumerator _HideLater(float hideTime)
    {
        yield return new WaitForSecondsRealtime(hideTime);
        hiding = null;
        gameObject.SetActive(false);
    }
}
