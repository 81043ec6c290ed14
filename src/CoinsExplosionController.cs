/*
 * Connects coin events from the items model to the CoinsExplosion on the same GameObject. A single
 * grabbed coin bursts one sprite and a claim bursts the claimed amount, both starting at the
 * source object's position.
 */
using UnityEngine;
using AdvancedInspector;

[RequireComponent(typeof(CoinsExplosion))]
[AdvancedInspector(true)]
public class CoinsExplosionController : MonoBehaviour {
    public GameController gameModel;

    private CoinsExplosion coinsExplosion;

    void Awake () {
        coinsExplosion = GetComponent<CoinsExplosion> ();

        gameModel.itemsModel.OnClaimCoins += CoinsToExplode;
        gameModel.itemsModel.OnGrabCoin += CoinToExplode;
    }

    void CoinToExplode(GameObject startpoint) {
        CoinsToExplode(startpoint, 1);
    }

    void CoinsToExplode(GameObject startpoint, int coinsAmount) {
        coinsExplosion.Explode(startpoint.transform.position, coinsAmount);
    }

    void OnDestroy () {
        gameModel.itemsModel.OnClaimCoins -= CoinsToExplode;
        gameModel.itemsModel.OnGrabCoin -= CoinToExplode;
    }
}
