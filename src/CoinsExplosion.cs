/*
 * Plays a burst of pooled coin sprites that scatter from a point and then home in on the HUD coin
 * icon. Explode takes coins from the pool and starts one coroutine per coin. Each coroutine blends
 * a drifting position toward the icon's centre and returns the coin to the pool when the duration
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AdvancedInspector;

[AdvancedInspector(true)]
public class CoinsExplosion : MonoBehaviour {
    [Expandable(true)]
    public PoolInfo_ coinsPoolInfo;

    [Expandable(false)]
    public RectTransform coinIcon;

    public float explosionSpeed = 80f;
    public float duration = .75f;
    public AnimationCurve animationCurve;


    private Pool_ coinsPool;

    void Awake () {
        coinsPool = new Pool_(coinsPoolInfo);
    }

    public void Explode (Vector2 position, int coinsAmount) {
        // A coinsAmount of 0 spawns nothing, and a negative one makes the array allocation throw.
        GameObject[] coins = new GameObject[coinsAmount];
        for (int i = 0; i < coinsAmount; i++) {
            var coin = coinsPool.Get();
            coin.transform.position = position;
            coins[i] = coin;

            // insideUnitSphere is cut to its x and y, giving a random direction with a speed of up
            // to explosionSpeed.
            Vector2 speed = Random.insideUnitSphere * explosionSpeed;
            StartCoroutine(_CoinFollowTarget(coin.transform, speed));
        }
    }

    IEnumerator _CoinFollowTarget (Transform coinTransform,  Vector2 speed) {
        float time = 0;
        float progress = 0;
        Vector2 speedPosition = coinTransform.position;
        
        while (time < duration) {
            time += Time.deltaTime;
            progress = time / duration;

            // The free-flight position keeps drifting; the curve below decides how far the coin is
            // pulled from it toward the icon.
            speedPosition += speed * Time.deltaTime;

            // coin icon in HUD
            Vector3[] coinIconInHUD_fourCorners = new Vector3[4]; 
            coinIcon.GetWorldCorners(coinIconInHUD_fourCorners);

            Vector3 average = new Vector3();
            foreach (var corner in coinIconInHUD_fourCorners) {
                average += corner;
            }
            average /= 4;

            Vector3 coinIconInHUD_worldPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(coinIcon, average, Camera.main, out coinIconInHUD_worldPoint);

            // A curve value of 0 keeps the coin on its drift path and 1 puts it on the icon. With
            // duration .75, at time .375 progress is .5, and animationCurve.Evaluate(.5) sets the
            // blend.
            coinTransform.position = Vector2.Lerp(speedPosition, coinIconInHUD_worldPoint, animationCurve.Evaluate(progress));
            yield return null;
        }
        time = duration;
        progress = 1;

        // Coins go back to the pool only here, so a coroutine that is stopped early leaves its
        // coin out of the pool.
        coinsPool.Dump(coinTransform.gameObject);
    }
}
