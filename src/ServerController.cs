/*
 * Each public Get* sets GlobalVars.IsLoading synchronously, then starts a coroutine on this
 * component that downloads one JSON file with WWW, parses it with SimpleJSON and copies its fields
 * into GlobalVars. Admin, game and deals report through their callback: (false, error) on a
 * download error, or (true, null) after parsing. Promo has no callback. Image loads are launched
 * as separate coroutines and are not waited for. Instead, BannersAreLoaded and DealsAreLoaded let
 * the caller poll each image's loaded flag.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Downloads and parses the admin, promo, game and deals data during the splash and fills
/// GlobalVars. SplashController polls every frame, so each Get* moves IsLoading off the state that
/// issued it at once. Images run on GlobalVars' object, which outlives the splash scene; where the
/// saved version equals the served one they are read back from persistentDataPath.
/// </summary>
public class ServerController : MonoBehaviour
{
    /// <summary>
    /// All three callbacks share one shape: success is false only when WWW reported an error, and
    /// error then carries that text; after a successful parse error is null.
    /// </summary>
    public delegate void AdminDataFinishedCallback(bool success, string error);

    public delegate void GameDataFinishedCallback(bool success, string error);

    public delegate void DealsDataFinishedCallback(bool success, string error);

    public void GetAdminData(AdminDataFinishedCallback callback)
    {
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingAdmin;
        StartCoroutine(_GetAdminData(callback));
    }

    IEnumerator _GetAdminData(AdminDataFinishedCallback callback)
    {
        GlobalVars vars = GlobalVars.Instance;
        // The URL is resolved when the coroutine starts; yield return www suspends it until the
        // request ends, whether it succeeds or fails.
        WWW www = new WWW(vars.GetAdminURL());
        yield return www;
        // A non-empty error ends the coroutine before any GlobalVars field is written, so values
        // from an earlier load stay as they were.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("ServerController admin file failed: " + www.error);
            callback(false, www.error);
            yield break;
        }

        JSONNode admin = JSON.Parse(www.text);
        vars.ServerAdminFileVersion = admin["AdminFileVersion"].AsInt;
        vars.ServerMaintenance = admin["Maintenance"];
        vars.SalesFlag = admin["SalesFlag"];
        vars.ForcedUpdateFlag = admin["ForcedUpdateFlag"];
        vars.DataAccess = admin["DataAccess"];
        vars.AdsFlag = admin["AdsFlag"];
        vars.ServerVersionNumber = admin["VersionNumber"].AsInt;
        vars.GADEBUG = admin["GADebug"];
        vars.BannersToShow = admin["BannersToShow"].AsInt;

        // Banner images are cached as Banner{index}.png until the admin file's BannersVersion changes.
        int bannersVersion = admin["BannersVersion"].AsInt;
        // PlayerPrefs.GetInt returns 0 for a missing key. So, for example, saved 3 and served 4
        // make getNew true and the images are downloaded and saved again. Equal versions read them
        // back from files.
        bool getNew = PlayerPrefs.GetInt("BannersVersion") != bannersVersion;
        JSONArray banners = admin["Banners"].AsArray;
        Debug.Log("ServerController admin file loaded: version " + vars.ServerAdminFileVersion + ", maintenance " + vars.ServerMaintenance + ", " + banners.Count + " banners");
        // Clearing first keeps BannerList matching the served array, so list position i is the
        // same index passed to LoadBannerImage.
        vars.BannerList.Clear();
        for (int i = 0; i < banners.Count; i++)
        {
            GlobalVars.Banners banner = new GlobalVars.Banners();
            banner.bannerName = banners[i]["name"];
            banner.bannerURL = banners[i]["url"];
            banner.bannerTVURL = banners[i]["tvurl"];
            banner.imageURL = banners[i]["image"];
            vars.BannerList.Add(banner);
            // Each image load runs on GlobalVars and is not awaited, so the callback below can
            // fire while banners are still loading; BannersAreLoaded covers that.
            vars.StartCoroutine(LoadBannerImage(banner, i, getNew));
        }
        // The served version is stored as soon as the loads are launched, so the next start
        // compares against it.
        PlayerPrefs.SetInt("BannersVersion", bannersVersion);
        PlayerPrefs.Save();

        callback(true, null);
    }

    /// <summary>
    /// Has no callback: it moves IsLoading to LoadingPromoFinished itself, or to ServerError when the
    /// promo file cannot be read.
    /// </summary>
    public void GetPromoData()
    {
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingPromo;
        StartCoroutine(_GetPromoData());
    }

    IEnumerator _GetPromoData()
    {
        GlobalVars vars = GlobalVars.Instance;
        GlobalVars.WokPromo promo = vars.Promo;
        // The file name comes from GlobalVars.Promo, so PromoFileName must already be set before
        // GetPromoData is called.
        WWW www = new WWW(vars.PromoDataURLBase + promo.PromoFileName);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("ServerController promo file failed: " + www.error);
            // On error the state becomes ServerError instead of LoadingPromoFinished, and no promo
            // field is changed.
            vars.IsLoading = GlobalVars.LoadingState.ServerError;
            yield break;
        }

        JSONNode data = JSON.Parse(www.text);
        vars.ServerPromoVersion = data["PromoVersion"].AsInt;
        promo.PromoOn = data["PromoOn"].AsInt;
        promo.PromoImageURL = data["PromoImageURL"];
        promo.PromoAction = data["PromoAction"];
        promo.PromoButtonText = data["PromoButtonText"];
        promo.PromoSKU = data["PromoSKU"];
        promo.PromoIndex = data["PromoIndex"].AsInt;
        promo.PromoPrice = data["PromoPrice"];
        promo.PromoAmount = data["PromoAmount"].AsInt;
        promo.PromoButtonX = data["PromoButtonX"].AsInt;
        promo.PromoButtonY = data["PromoButtonY"].AsInt;
        promo.PromoButtonWidth = data["PromoButtonWidth"].AsInt;
        promo.PromoButtonHeight = data["PromoButtonHeight"].AsInt;

        // A new promo version is a new promo: its image is downloaded and it can be claimed again.
        bool getNew = promo.PromoVersion != vars.ServerPromoVersion;
        // Example: stored PromoVersion 5 and served 6 make getNew true. PromoVersion becomes 6 in
        // memory and in PlayerPrefs, and PromoClaimed goes false, so the menu's promo button can
        // show again while PromoOn is 1. A served 5 keeps the claim and reads the image from its
        // file.
        if (getNew)
        {
            promo.PromoVersion = vars.ServerPromoVersion;
            PlayerPrefs.SetInt("PromoVersion", promo.PromoVersion);
            promo.PromoClaimed = false;
        }
        Debug.Log("ServerController promo file loaded: version " + vars.ServerPromoVersion + ", action " + promo.PromoAction);
        // The image load starts before the state flips to finished and is not awaited, so
        // LoadingPromoFinished does not mean the promo image is ready.
        vars.StartCoroutine(LoadPromoImage(promo, getNew));

        vars.IsLoading = GlobalVars.LoadingState.LoadingPromoFinished;
    }

    public void GetGameData(GameDataFinishedCallback callback)
    {
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingData;
        StartCoroutine(_GetGameData(callback));
    }

    IEnumerator _GetGameData(GameDataFinishedCallback callback)
    {
        GlobalVars vars = GlobalVars.Instance;
        WWW www = new WWW(vars.GetDataURL());
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("ServerController game data failed: " + www.error);
            callback(false, www.error);
            yield break;
        }

        JSONNode data = JSON.Parse(www.text);
        vars.StartingLives = data["StartingLives"].AsInt;
        vars.MaxLives = data["MaxLives"].AsInt;
        vars.FreeLivesAmount = data["FreeLivesAmount"].AsInt;
        vars.FreeLivesMinutes = data["FreeLivesMinutes"].AsInt;
        vars.RechargeCost = data["RechargeCost"].AsInt;

        // Each collection is rebuilt as a new instance on every successful load, so entries
        // missing from the new file do not survive a reload.
        vars.skins = new List<GlobalVars.SkinsProduct>();
        foreach (JSONNode node in data["Skins"].Children)
        {
            GlobalVars.SkinsProduct skin = new GlobalVars.SkinsProduct();
            skin.name = node["name"];
            skin.price = node["price"];
            vars.skins.Add(skin);
        }

        // Coin packs, keyed by sku.
        vars.products = new Dictionary<string, GlobalVars.PurchaseProduct>();
        foreach (JSONNode node in data["Products"].Children)
        {
            GlobalVars.PurchaseProduct product = new GlobalVars.PurchaseProduct();
            product.sku = node["sku"];
            product.name = node["name"];
            product.amount = node["amount"];
            product.percent = node["percent"];
            product.price = node["price"];
            // Assigning by key means a repeated sku keeps the last product listed with it rather
            // than throwing as Add would.
            vars.products[product.sku] = product;
        }

        vars.coins2x = new List<Dictionary<string, string>>();
        foreach (JSONNode node in data["Coins2x"].Children)
        {
            // A coins doubler is kept as a plain string map holding only the sku, name and price
            // keys.
            Dictionary<string, string> doubler = new Dictionary<string, string>();
            doubler["sku"] = node["sku"];
            doubler["name"] = node["name"];
            doubler["price"] = node["price"];
            vars.coins2x.Add(doubler);
        }

        // Upgradable power-ups by id, one entry per level: amount is the duration.
        vars.powerups = new Dictionary<string, List<GlobalVars.PowerUpProduct>>();
        foreach (JSONNode node in data["PowerUps"].Children)
        {
            string id = node["id"];
            List<GlobalVars.PowerUpProduct> levels = new List<GlobalVars.PowerUpProduct>();
            foreach (JSONNode level in node["levels"].Children)
            {
                GlobalVars.PowerUpProduct powerUp = new GlobalVars.PowerUpProduct();
                // Every level gets the group id as its name, so the levels of one power-up differ
                // only by list position, the first entry being level 0.
                powerUp.name = id;
                powerUp.amount = level["amount"];
                powerUp.price = level["price"];
                levels.Add(powerUp);
            }
            // A repeated id replaces the levels list stored earlier under it.
            vars.powerups[id] = levels;
        }

        vars.continues = new List<int>();
        foreach (JSONNode node in data["Continues"].Children)
        {
            vars.continues.Add(node.AsInt);
        }

        vars.AmazonSkus = new List<string>();
        foreach (JSONNode node in data["AmazonSkus"].Children)
        {
            vars.AmazonSkus.Add(node);
        }

        vars.AmazonProductList = new Dictionary<string, string>();
        foreach (JSONNode node in data["AmazonProductList"].Children)
        {
            // Keyed by sku; a repeated sku keeps the last price listed.
            vars.AmazonProductList[node["sku"]] = node["price"];
        }

        Debug.Log("ServerController game data loaded: " + vars.skins.Count + " skins, " + vars.products.Count + " coin packs, " + vars.powerups.Count + " power-ups, StartingLives " + vars.StartingLives);
        callback(true, null);
    }

    public void GetDealsData(DealsDataFinishedCallback callback)
    {
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingDeals;
        StartCoroutine(_GetDealsData(callback));
    }

    IEnumerator _GetDealsData(DealsDataFinishedCallback callback)
    {
        GlobalVars vars = GlobalVars.Instance;
        WWW www = new WWW(vars.GetDealsURL());
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("ServerController deals file failed: " + www.error);
            callback(false, www.error);
            yield break;
        }

        JSONNode data = JSON.Parse(www.text);
        vars.ServerDealsVersion = data["DealsVersion"].AsInt;
        // SaveData writes DealsVersion but LoadData does not read it back, so the saved one is read here.
        vars.DealsVersion = PlayerPrefs.GetInt("DealsVersion");
        // Example: saved 2 and served 3 make getNew true, so every deal image is downloaded.
        // Version 3 is written only after all deal loads have been started. Equal versions read
        // the images from files.
        bool getNew = vars.DealsVersion != vars.ServerDealsVersion;
        Debug.Log("ServerController deals file loaded: version " + vars.ServerDealsVersion + ", " + data["Deals"].Count + " deals");

        vars.deals = new List<GlobalVars.DealsProduct>();
        // deals and DealSkus are filled in step, so DealSkus[i] is always the sku of deals[i].
        vars.DealSkus = new List<string>();
        foreach (JSONNode node in data["Deals"].Children)
        {
            GlobalVars.DealsProduct deal = new GlobalVars.DealsProduct();
            deal.Name = node["Name"];
            deal.ImageName = node["ImageName"];
            deal.PermanentIndex = node["PermanentIndex"];
            deal.ConsumableIndex = node["ConsumableIndex"];
            deal.SkinIndex = node["SkinIndex"];
            deal.sku = node["sku"];
            deal.CoinsAmount = node["CoinsAmount"];
            deal.value = node["value"];
            deal.price = node["price"];
            deal.savedDollarAmount = node["savedDollarAmount"];
            // A deal flagged SkipThisDeal is still added to both lists and still has its image
            // loaded.
            deal.SkipThisDeal = node["SkipThisDeal"].AsBool;
            vars.deals.Add(deal);
            vars.DealSkus.Add(deal.sku);
            vars.StartCoroutine(LoadDealImage(deal, getNew));
        }

        if (getNew)
        {
            vars.DealsVersion = vars.ServerDealsVersion;
            PlayerPrefs.SetInt("DealsVersion", vars.DealsVersion);
            PlayerPrefs.Save();
        }

        callback(true, null);
    }

    /// <summary>
    /// An empty BannerList counts as loaded, so this returns true for an admin file with no
    /// banners.
    /// </summary>
    public bool BannersAreLoaded()
    {
        foreach (GlobalVars.Banners banner in GlobalVars.Instance.BannerList)
        {
            if (!banner.BannerIsLoaded)
            {
                return false;
            }
        }
        return true;
    }

    public bool DealsAreLoaded()
    {
        // Like BannersAreLoaded, this is true as soon as no listed deal is still waiting,
        // including when the list is empty.
        foreach (GlobalVars.DealsProduct deal in GlobalVars.Instance.deals)
        {
            if (!deal.DealIsLoaded)
            {
                return false;
            }
        }
        return true;
    }

    static IEnumerator LoadBannerImage(GlobalVars.Banners banner, int index, bool getNew)
    {
        // Yields on the banner's own coroutine, so the log below runs only once that download or
        // file read has ended.
        yield return banner.GetBannerImageFromServerAndSave(index, getNew);
        Debug.Log("ServerController banner " + index + " image " + ImageResult(banner.BannerImage, getNew));
    }

    static IEnumerator LoadPromoImage(GlobalVars.WokPromo promo, bool getNew)
    {
        yield return promo.SavePromoImageToFile(getNew);
        Debug.Log("ServerController promo image " + ImageResult(promo.PromoImage, getNew));
    }

    static IEnumerator LoadDealImage(GlobalVars.DealsProduct deal, bool getNew)
    {
        yield return deal.SaveDealsImageToFile(getNew);
        Debug.Log("ServerController deal image " + deal.ImageName + " " + ImageResult(deal.DealsImage, getNew));
    }

    /// <summary>
    /// A null texture reads as failed whatever getNew is; otherwise getNew only picks the wording,
    /// e.g. a texture with getNew false logs "loaded from the saved file".
    /// </summary>
    static string ImageResult(Texture2D image, bool getNew)
    {
        if (image == null)
        {
            return "failed";
        }
        return getNew ? "downloaded and saved" : "loaded from the saved file";
    }
}
