/*
 * Builds the horizontal achievements screen. OnEnable hides the trophy popup and rebuilds the
 * list. UpdateUI destroys the earlier cards, and LoadAchievementData creates one card per model
 * entry, lays them out left to right, sizes the scroll content and wires button navigation, with
 * the close button above every card. Collecting raises OnCollect, which opens the trophy popup;
 * CloseTrophy hides it again. When FIRETV is set, selection is restored one frame later, and
 * selecting a card scrolls the list to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using AdvancedInspector;

[AdvancedInspector(true)]
public class AchievementsUIController : MonoBehaviour
{
  AppModel appModel;

  public Button CloseButton;
  public Button PlayButton;

  public ScrollRect ScrollView;
  public GameObject ScrollViewContent;
  
  public GameObject AchievementPrefab;

  public GameObject EarnedTrophyUI;
  public Button TrophyOkButton;
  
  public Button FirstAchievementButton;

  /// <summary>
  /// Holds the cards created so far, in model order; index 0 becomes FirstAchievementButton.
  /// </summary>
  List<GameObject> Achievements;
  /// <summary>
  /// Taken from the last card created, so the layout assumes every card has the same width.
  /// </summary>
  float PrefabSize;

  private bool trophyShowing = false;

  public float padding = 40;
  
    /// <summary>
    /// Every card is placed at this local y.
    /// </summary>
    float OffsetY = 54;

  void Awake()
  {
    appModel = MonoSingleton<AppModel>.Get();
    appModel.achievementsModel.OnCollect += ShowTrophy;
    GlobalVars.Instance.OnAchScroll += AchUIController_OnAchScroll;
  }

  void OnDestroy()
  {
    appModel.achievementsModel.OnCollect -= ShowTrophy;
    GlobalVars.Instance.OnAchScroll -= AchUIController_OnAchScroll;
  }

  void OnEnable()
  {
    EarnedTrophyUI.SetActive(false);
    UpdateUI();
    if(GlobalVars.Instance.FIRETV)
    {
      StartCoroutine(SelectButtonLater());
    }
  }
  IEnumerator SelectButtonLater()
  {
    // This waits one frame after the rebuild. The selection is cleared first because the event
    // system ignores a request to select the object that is already selected, so the card would
    // not receive OnSelect again.
    yield return null;

    EventSystem.current.SetSelectedGameObject(null);
    EventSystem.current.SetSelectedGameObject(FirstAchievementButton.gameObject);
  }
  public void UpdateUI()
  {
    // The first call only creates the list. Later calls destroy the previous cards, so enabling
    // the screen again does not duplicate them.
    if(Achievements == null)
    {
      Achievements = new List<GameObject>();
    }
    else
    {
      //destroy all children, remove from list, add again
      for(int i = 0; i < Achievements.Count; i++)
      {
        Destroy(Achievements[i]);
      }
      Achievements.Clear();
    }
    LoadAchievementData();
  }

  public void OnCloseButtonClick()
  {
    appModel.appSession.CloseAchievements();
    ButtonSelectorController.Instance.SelectButton();
    BackButtonController.Instance.SetMenuStateToPrevState();
  }

  void LoadAchievementData()
  {
    List<AchievementNewModel> achievements = appModel.achievementsModel.AchievementList;
    for(int i = 0; i < achievements.Count; i++)
    {
      AddPrefabToAchievements(achievements[i]);
    }
    // The content width is padding + n × (PrefabSize + padding) + padding, and its height is kept.
    // For example, 5 cards 200 wide with padding 40 give 40 + 5 × 240 + 40 = 1280.
    ScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(padding + Achievements.Count*(PrefabSize + padding) + padding,ScrollViewContent.GetComponent<RectTransform>().sizeDelta.y);

    // This replaces the inspector value with the first generated card, so the model list needs at
    // least one entry.
    FirstAchievementButton = Achievements[0].GetComponent<Button>();
    SetAchievementNavigations();
  }

  void AddPrefabToAchievements(AchievementNewModel achievement)
  {
    // The prefab is parented with worldPositionStays false, so it keeps its local layout under the
    // scroll content.
    GameObject newAchievement = Instantiate(AchievementPrefab) as GameObject;
    newAchievement.GetComponent<AchievementUIController>().SetAchievement(achievement);
    newAchievement.transform.SetParent(ScrollViewContent.transform, false);
    PrefabSize = newAchievement.GetComponent<RectTransform>().sizeDelta.x;
    // Each card is placed after the cards already in the list: with width 200 and padding 40,
    // cards sit at x = 40, 280, 520 and so on.
    newAchievement.GetComponent<RectTransform>().localPosition = new Vector3(padding + Achievements.Count*(PrefabSize+padding),OffsetY,0);
    Achievements.Add(newAchievement);
  }

  void SetAchievementNavigations()
  {
    //set up close button
    Navigation closeButtonNav = CloseButton.GetComponent<Button>().navigation;
    // Down from the close button goes to the first card. When FIRETV is set,
    // SetCloseButtonNavigation later retargets it to the selected card.
    closeButtonNav.selectOnDown = FirstAchievementButton;
    CloseButton.GetComponent<Button>().navigation = closeButtonNav;

    //foreach in list
    for(int i = 0; i < Achievements.Count; i++)
    {
      //get its navigation
      Navigation achNav = Achievements[i].GetComponent<Button>().navigation;

      //set up/down
      achNav.selectOnUp = CloseButton;
      //set right/left

      if(i > 0)
      {
        // Only neighbouring cards are linked, so the first card has no left target.
        achNav.selectOnLeft = Achievements[i-1].GetComponent<Button>();
      }
      // The last card has no right target.
      if(i < Achievements.Count-1)
      {
        achNav.selectOnRight = Achievements[i+1].GetComponent<Button>();
      }
      //assign navigation
      Achievements[i].GetComponent<Button>().navigation = achNav;
    }
  }

  public void ShowTrophy(AchievementNewModel achievement)
  {
    // This flag makes CloseTrophy do nothing when the popup is not showing.
    trophyShowing = true;
    EarnedTrophyUI.SetActive(true);
    EarnedTrophyUI.GetComponent<EarnedTrophyUI>().ShowTrophy(achievement.CurrentLevel, "You earned " + achievement.GetReward() + " Coins!", achievement.GetCompletedDescription());
    // Focus moves to the popup's OK button so a controller can dismiss it.
    TrophyOkButton.Select();
  }

  public void CloseTrophy()
  {
    if(trophyShowing) 
    {
      trophyShowing = false;
      EarnedTrophyUI.SetActive(false);
      if(GlobalVars.Instance.FIRETV)
      {
        StartCoroutine(SelectButtonLater());
      }
    }
  }

  private void AchUIController_OnAchScroll(GameObject target, Vector3 localPos)
  {
    if(GlobalVars.Instance.FIRETV)
    {
      // The content is shifted left by the card's x minus padding, so the card lands one padding
      // from the left edge. Zeroing y and z keeps the scroll horizontal: a card at x = 280 with
      // padding 40 moves the content to -240.
      localPos.x -= padding;
      localPos.y = 0;
      localPos.z = 0;

      ScrollView.content.localPosition = -localPos;
      // The normalized position is clamped to 0–1 so the list never scrolls past either end.
      if(ScrollView.horizontalNormalizedPosition < 0)
      {
        ScrollView.horizontalNormalizedPosition = 0;
      }
      else if(ScrollView.horizontalNormalizedPosition > 1.0f)
      {
        ScrollView.horizontalNormalizedPosition = 1.0f;
      }

      // The selected card becomes the target for down from the close button.
      SetCloseButtonNavigation(target);
    }
  }
  private void SetCloseButtonNavigation(GameObject target)
  {
    Navigation nav = CloseButton.navigation;
    nav.selectOnDown = target.GetComponent<Button>();
    CloseButton.navigation = nav;
  }
}
