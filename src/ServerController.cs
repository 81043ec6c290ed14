using UnityEngine;

// TODO: downloads and parses the admin, promo, game and deals data during the splash and fills GlobalVars.
public class ServerController : MonoBehaviour
{
    public delegate void AdminDataFinishedCallback(bool success, string error);

    public delegate void GameDataFinishedCallback(bool success, string error);

    public delegate void DealsDataFinishedCallback(bool success, string error);

    public void GetAdminData(AdminDataFinishedCallback callback)
    {
    }

    public void GetPromoData()
    {
    }

    public void GetGameData(GameDataFinishedCallback callback)
    {
    }

    public void GetDealsData(DealsDataFinishedCallback callback)
    {
    }

    public bool BannersAreLoaded()
    {
        return false;
    }

    public bool DealsAreLoaded()
    {
        return false;
    }
}
