/*
 * Shows the "more games" banner screen. Start turns on the first BannersToShow banner slots and
 * builds each slot's sprite from the shared banner list. On Fire TV, each enable selects the first
 * banner one frame later. Banner clicks open that banner's link, and close hands control back to
 * the app session and the back-button state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoreGamesUIController : MonoBehaviour {

    public List<GameObject> BannerObjects;
    public Image[] banners;
	public Button PlayButton;
	AppModel appModel;

    void Awake()
{
        appModel = MonoSingleton<AppModel>.Get();
    }

    private void OnEnable()
	{
		if (GlobalVars.Instance.FIRETV)
		{
			StartCoroutine(SelectButtonLater());
		}
	}

	IEnumerator SelectButtonLater()
	{
		yield return null; // wait for end of frame

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(BannerObjects[0]);
	}

	// Use this for initialization
    void Start ()
    {
        UpdateBanners();
	}

    /// <summary>
    /// Index i reads BannerObjects, banners and GlobalVars.Instance.BannerList, so all three must
    /// hold at least BannersToShow entries. Each sprite covers the whole texture, with its pivot at
    /// the bottom-left corner.
    /// </summary>
    void UpdateBanners()
    {
        for (int i = 0; i < GlobalVars.Instance.BannersToShow; i++)
        {
            BannerObjects[i].SetActive(true);
            banners[i].sprite = Sprite.Create(GlobalVars.Instance.BannerList[i].BannerImage, new Rect(0, 0, GlobalVars.Instance.BannerList[i].BannerImage.width, GlobalVars.Instance.BannerList[i].BannerImage.height), new Vector2(0, 0));
        }
    }

	/// <summary>
	/// index selects the BannerList entry. Fire TV opens the entry's TV link and every other
	/// platform opens the regular link. Analytics gets the same index either way.
	/// </summary>
	public void OnBannerClick( int index)
    {
		if ( GlobalVars.Instance.FIRETV)
		{
			Application.OpenURL(GlobalVars.Instance.BannerList[index].bannerTVURL);

		}
		else
		{
			Application.OpenURL(GlobalVars.Instance.BannerList[index].bannerURL);

		}

        GoogleAnalyticsController.reportBannerButtonEvent(index);
	}

    public void CloseButtonClick()
    {
        appModel.appSession.CloseMoreGames();
        GoogleAnalyticsController.reportMoreGamesExitButtonEvent();
        // Reselection comes before the back state is restored, so focus is back on a menu button
        // as the previous state returns.
        ButtonSelectorController.Instance.SelectButton();
        BackButtonController.Instance.SetMenuStateToPrevState();
    }
}
