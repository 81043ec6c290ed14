/*
 * Shows short-lived notifications for two achievements-model events. An achieve shows the icon,
 * the check mark, the completed text and a level-based sprite for HideTime seconds. A popup start
 * hides the icon and check mark and shows a prompt with the reward for 70% of that time.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(AchievementNotification))]
public class AchievementNotificationController : MonoBehaviour
{
    private AppModel appModel;

    private AchievementNotification notification;

    public Sprite[] NotificationSprites;

    public float HideTime = 2.5f;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
        notification = GetComponent<AchievementNotification>();
        appModel.achievementsModel.OnAchieve += AchievementsModel_OnAchieve;
        appModel.achievementsModel.OnStartPopup += AchievementsModel_OnStartPopup;
    }

    void OnDestroy()
    {
        appModel.achievementsModel.OnAchieve -= AchievementsModel_OnAchieve;
        appModel.achievementsModel.OnStartPopup -= AchievementsModel_OnStartPopup;
    }

    void AchievementsModel_OnAchieve(AchievementNewModel achievement)
    {
        notification.Icon.SetActive(true);
        notification.CheckMark.SetActive(true);
        notification.descriptionText.text = achievement.GetCompletedDescription();

        // The level is clamped into the sprite array: level 1 gives sprite 0, level 0 also gives
        // 0, and a level past the array gives the last sprite.
        int spriteIndex = achievement.CurrentLevel - 1;
        if (spriteIndex < 0)
        {
            spriteIndex = 0;
        }
        if (spriteIndex >= NotificationSprites.Length)
        {
            spriteIndex = NotificationSprites.Length - 1;
        }
        notification.Icon.GetComponent<Image>().sprite = NotificationSprites[spriteIndex];

        notification.ShowAndHide(HideTime);
    }

    void AchievementsModel_OnStartPopup(AchievementNewModel achievement)
    {
        notification.Icon.SetActive(false);
        notification.CheckMark.SetActive(false);
        // This produces two lines, "Try to <not-completed description>" and "For <reward> Coins".
        notification.descriptionText.text = "Try to " + achievement.GetNotCompletedDescription() + "\nFor " + achievement.GetRewardString() + " Coins";

        // With the default HideTime of 2.5 the prompt stays for 1.75 seconds.
        notification.ShowAndHide(HideTime*0.7f);
    }
}
