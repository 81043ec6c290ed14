/*
 * Chooses which results-screen promo object is visible from AppModel.PromotionType. SetPromotion
 * activates only the chosen index, and SetNextPromotion steps the shared type forward with
 * wrap-around.
 */
using UnityEngine;

public class ResultsBannerChooser : MonoBehaviour {

    public GameObject[] Promos;

    public void SetPromotion()
    {
        int promo = (int)MonoSingleton<AppModel>.Get().PromotionType;
        // Any type outside the Promos array falls back to index 0. For example, type 5 with only 4
        // promos shows Promos[0].
        if ( promo < 0 || promo >= Promos.Length)
        {
            promo = 0;
        }

        for (int i = 0; i < Promos.Length; i++)
        {
            Promos[i].SetActive(false);
        }

        Promos[promo].SetActive(true);
    }

    public enum PromotionTypes
    {
        eDeal1,
        eSkins1,
        eCoins,
        eUpgrades,
        eDeal2,
        eSkins2,
        eEndOfPromotions
    };

    /// <summary>
    /// Increments the type and wraps at eEndOfPromotions. eSkins2 (5) becomes 6, which resets to
    /// eDeal1 (0).
    /// </summary>
    public void SetNextPromotion()
    {
        MonoSingleton<AppModel>.Get().PromotionType = (PromotionTypes)((int)MonoSingleton<AppModel>.Get().PromotionType + 1);

        if (MonoSingleton<AppModel>.Get().PromotionType == PromotionTypes.eEndOfPromotions)
        {
            MonoSingleton<AppModel>.Get().PromotionType = PromotionTypes.eDeal1;
        }

    }
}
