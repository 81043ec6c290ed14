/*
 * Fills one achievement card from an AchievementNewModel. SetAchievement stores the model and
 * picks the icon and the one-run or total marker. UpdateUI then chooses the texts and which of the
 * reward, collect and check images are visible. Clicking an achieved card collects it through the
 * shared model and redraws. Select and deselect tint the collect image, and selecting also reports
 * the card's local position to GlobalVars for scrolling.
 */
using UnityEngine;

using AdvancedInspector;

using UnityEngine.UI;
using UnityEngine.EventSystems;

[AdvancedInspector(true)]
public class AchievementUIController : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public Text nameText;
    public Text descriptionText;
    public Text checkText;
    public Text rewardText;

    public GameObject RewardImage;
    public GameObject CollectImage;

    public GameObject OneRunImage;
    public GameObject TotalGlobeImage;

    public Image Icon;

    public GameObject CheckImage;

    public Sprite[] AchievementIcons;

    AchievementNewModel MyModel;

    public void SetAchievement(AchievementNewModel aModel)
    {
      MyModel = aModel;


      SetIcon();
      UpdateUI();
    }

    private void SetIcon()
    {
      // The achievement type's enum value indexes AchievementIcons and is clamped into range, so
      // an out-of-range type shows the first or last icon.
      int index = (int)MyModel.AchType;

      if(index < 0)
      {
        index = 0;
      }
      if(index >= AchievementIcons.Length)
      {
        index = AchievementIcons.Length - 1;
      }
        Icon.sprite = AchievementIcons[index];
        OneRunImage.SetActive(MyModel.IsOneRun);
        TotalGlobeImage.SetActive(!MyModel.IsOneRun);
    }
    private void UpdateUI()
    {
      // Once CurrentLevel reaches the step count, every step is done and the card switches to its
      // final state with the check image.
      int currLevel = MyModel.CurrentLevel;
      if(currLevel < MyModel.AchievementSteps.Count)
      {
        nameText.text = MyModel.GetStepName();
        // No progress and not achieved shows the not-completed text, achieved shows the completed
        // text, and anything else shows the in-progress text. A count of 0 while achieved takes
        // the completed branch.
        if(MyModel.TotalCount == 0 && !MyModel.Achieved)
        {
          descriptionText.text = MyModel.GetNotCompletedDescription();
        }
        else if(MyModel.Achieved)
        {
          descriptionText.text = MyModel.GetCompletedDescription();
        }
        else
        {
          descriptionText.text = MyModel.GetInProgressDescription();
        }
        rewardText.text = MyModel.GetRewardString();

        // Only one of the collect and reward images is visible, according to Achieved.
        CollectImage.SetActive(MyModel.Achieved);
        RewardImage.SetActive(!MyModel.Achieved);
        CheckImage.SetActive(false);
      }
      else
      {
        nameText.text = "You are Awesome!";
        descriptionText.text = MyModel.GetCompletedDescription();

        RewardImage.SetActive(false);
        CollectImage.SetActive(false);
        CheckImage.SetActive(true);
      }
    }

    public void OnAchievementClick()
    {
      if(MyModel.Achieved)
      {
        // The step name and reward are read before collecting moves the achievement on to its next step.
        GoogleAnalyticsController.reportAchievementCollected(MyModel.GetStepName(),MyModel.GetReward());
        MonoSingleton<AppModel>.Get().achievementsModel.CollectAchievement(MyModel.AchType);
        // Redrawing reads the model again after collecting, so the card shows its next step or its
        // final state.
        UpdateUI();
      }
    }

    public void OnSelect(BaseEventData eventData)
    {
      // AchievementsUIController listens to this event and scrolls the list to the selected card.
      GlobalVars.Instance.OnAchScrollTrigger(gameObject,transform.localPosition);
      // The collect image turns green while the card is selected, and OnDeselect sets it back to
      // white.
      CollectImage.GetComponent<Image>().color = new Color32(0, 255, 33, 255);
    }
    public void OnDeselect(BaseEventData eventData)
    {
      CollectImage.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

}
