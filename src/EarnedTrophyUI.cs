using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up of an earned trophy; its OK button is handled by AchievementsUIController.CloseTrophy.
/// </summary>
public class EarnedTrophyUI : MonoBehaviour
{
    public Text levelText;

    public Text rewardText;

    public Text descriptionText;

    public void ShowTrophy(int level, string rewardText, string description)
    {
        gameObject.SetActive(true);
        levelText.text = level.ToString();
        this.rewardText.text = rewardText;
        descriptionText.text = description;
    }
}
