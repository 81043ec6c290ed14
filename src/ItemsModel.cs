/*
 * Tracks the items spawned by the items sequencers and turns the rabbit's progress and contacts
 * into events. Spawn and dump events from every sequencer add and remove items in per-kind lists,
 * classified by tag through ItemsDefinitions; anything carrying an AbstractEnemy also goes into
 * the enemy list used for freezing. Each frame, Update compares the pending lists with the
 * rabbit's tangent position to raise overtake, jump and avoid events. The CollideWith methods
 * choose between auto-defeat, crush or bounce, and hit from invincibility, contact angle and
 * ghosting, and the enemy ones also raise OnClaimCoins. OnDestroy detaches from the sequencers and
 * clears most event subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using System;

[AdvancedInspector]
public class ItemsModel : MonoBehaviour
{
    /// <summary>
    /// CollideWithSurpriseBox compares against this with a strict greater-than, so a hit exactly 2
    /// s after the last counted one is still dropped.
    /// </summary>
    [Inspect(2)]
    public float surpriseBoxHit_minInterval = 2f;   //The minimum interval that must elapse between two consecutive hits between Wok Rabbit and surprise boxes

    public ItemsDefinitions itemsDefinitions;
    /// <summary>
    /// Every sequencer feeds the same lists, so items from several sequencers are tracked together.
    /// </summary>
    public ItemsSequencer[] itemsSequencers;
    [SerializeField]
    bool debug;
    /// <summary>
    /// The reference for every overtake check: an item counts as passed once its tangent value
    /// falls below this traveler's.
    /// </summary>
    public TerrainSequenceTraveler wokRabbitTerrainTraveller;
    public float difficultyDuration = 180;	// 180 seconds is 3 minutes (the duration of an arcade race)
    [HideInInspector]
    public bool createSurpriseBoxes = true;

    // Active Fit Rabbits.
    // Each one is registered at spawn and unregistered at dump.
    List<TerrainSequenceTraveler> activeFitRabbits = new List<TerrainSequenceTraveler>();

    // Fit Rabbits that are not guaranteed to be active now.
    // But who were active at some point.
    // Each one is registered at spawn (same time it's added to activeFitRabbit list) and unregistered each time we check if it was overtaken
    List<TerrainSequenceTraveler> pendingFitRabbits = new List<TerrainSequenceTraveler>();

    // Active Enemies.
    // Each one is registered at spawn and unregistered at dump.
    List<AbstractEnemy> activeEnemies = new List<AbstractEnemy>();

    // Active Turtles.
    // Each one is registered at spawn and unregistered at dump.
    List<TerrainSequenceTraveler> activeTurtles = new List<TerrainSequenceTraveler>();

    // Turtles that are not guaranteed to be active now.
    // But who were active at some point.
    // Each one is registered at spawn (same time it's added to activeTurtles list) and unregistered each time we check if it was overtaken
    List<TerrainSequenceTraveler> pendingTurtles = new List<TerrainSequenceTraveler>();

    // Active Spiders.
    // Each one is registered at spawn and unregistered at dump.
    List<TerrainSequenceTraveler> activeSpiders = new List<TerrainSequenceTraveler>();

    // Spiders that are not guaranteed to be active now.
    // But who were active at some point.
    // Each one is registered at spawn (same time it's added to activeSpiders list) and unregistered each time we check if it was overtaken
    List<TerrainSequenceTraveler> pendingSpiders = new List<TerrainSequenceTraveler>();

    // Active Surprise Boxes.
    // Each one is registered at spawn and unregistered at dump.
    List<TerrainSequenceTraveler> activeSurpriseBoxes = new List<TerrainSequenceTraveler>();

    float difficulty;

    /// <summary>
    /// Remembered so that enemies spawned during a freeze are frozen as they arrive, not left
    /// moving until the next FreezeEnemies call.
    /// </summary>
    bool enemiesAreFrozen;

    /// <summary>
    /// Starts at 0, so with a 2 s interval no box hit counts until Time.time passes 2 s.
    /// </summary>
    float lastSurpriseBoxHitTime;

    public void SetDifficultyDuration(float value)
    {
        difficultyDuration = value;
    }

    void Awake()
    {
        // Fails fast on an empty array, since nothing would ever be tracked and GetCurrentSegment
        // reads element 0.
        if (itemsSequencers.Length == 0)
            throw new InvalidOperationException("itemsSequencers is empty. Something went wrong!");

        for (int i = 0; i < itemsSequencers.Length; i++)
        {
            itemsSequencers[i].OnItemsSpawn += ItemsSequencer_OnItemsSpawn;
            itemsSequencers[i].OnItemDump += ItemsSequencer_OnItemDump;
        }
    }

    void OnDestroy()
    {
        // Nulling these events drops their subscribers at teardown; a later -= from a subscriber
        // on a cleared event does nothing.
        OnOvertakeFitRabbit = null;
        OnCrushFitRabbit = null;
        OnAutoDefeatFitRabbit = null;
        OnHitFitRabbit = null;
        OnGrabCoin = null;
        OnJumpTurtle = null;
        OnAutoDefeatTurtle = null;
        OnHitTurtle = null;
        OnAvoidSpider = null;
        OnCrushSpider = null;
        OnAutoDefeatSpider = null;
        OnHitSpider = null;
        OnCrushHangingSpider = null;
        OnAutoDefeatHangingSpider = null;
        OnHitHangingSpider = null;
        OnCrushPrairieDog = null;
        OnAutoDefeatPrairieDog = null;
        OnHitPrairieDog = null;
        OnHitSurpriseBox = null;

        // Detaching stops the sequencers from calling these handlers after this component is
        // destroyed.
        for (int i = 0; i < itemsSequencers.Length; i++)
        {
            itemsSequencers[i].OnItemsSpawn -= ItemsSequencer_OnItemsSpawn;
            itemsSequencers[i].OnItemDump -= ItemsSequencer_OnItemDump;
        }
    }

    void ItemsSequencer_OnItemsSpawn(List<TerrainSequenceTraveler> items)
    {
        foreach (TerrainSequenceTraveler terrainSequenceTraveler in items)
        {
            // Classification goes by the GameObject's tag. A tag with no definition maps to None
            // and matches no case, so such an item is tracked only if it has an AbstractEnemy.
            switch (itemsDefinitions.GetItemType(terrainSequenceTraveler.tag))
            {
                case ItemType.FitRabbit:
                    AddActiveFitRabbit(terrainSequenceTraveler);
                    break;
                case ItemType.SurpriseBox:
                case ItemType.PUSlow:
                case ItemType.PUFast:
                case ItemType.PUFreeze:
                case ItemType.PUInvincible:
                case ItemType.PURocket:
                    // All surprise-box and power-up kinds share one list, so HideSurpriseBoxes and
                    // the dump handler treat them alike.
                    if (!createSurpriseBoxes)
                        terrainSequenceTraveler.gameObject.SetActive(false);
                    AddActiveSurpriseBox(terrainSequenceTraveler);
                    break;
                case ItemType.Turtle:
                    AddActiveTurtle(terrainSequenceTraveler);
                    break;
                case ItemType.Spider:
                    AddActiveSpider(terrainSequenceTraveler);
                    break;
            }

            // This check is independent of the tag switch, so an item of any kind that carries an
            // AbstractEnemy is in both its kind list and the enemy list.
            AbstractEnemy enemy = terrainSequenceTraveler.GetComponent<AbstractEnemy>();
            if (enemy != null)
            {
                if (enemiesAreFrozen)
                {
                    enemy.Freeze();
                }

                AddActiveEnemy(enemy);
            }
        }
    }

    void ItemsSequencer_OnItemDump(TerrainSequenceTraveler item)
    {
        // Mirrors the spawn switch, but only active lists are touched; a pending entry stays until
        // the overtake check in Update finds it behind the rabbit.
        switch (itemsDefinitions.GetItemType(item.tag))
        {
            case ItemType.FitRabbit:
                RemoveActiveFitRabbit(item);
                break;
            case ItemType.SurpriseBox:
            case ItemType.PUSlow:
            case ItemType.PUFast:
            case ItemType.PUFreeze:
            case ItemType.PUInvincible:
            case ItemType.PURocket:
                RemoveActiveSurpriseBox(item);
                break;
            case ItemType.Turtle:
                RemoveActiveTurtle(item);
                break;
            case ItemType.Spider:
                RemoveActiveSpider(item);
                break;
        }

        AbstractEnemy enemy = item.GetComponent<AbstractEnemy>();
        if (enemy != null)
        {
            RemoveActiveEnemy(enemy);
        }
    }

    /// <summary>
    /// Set it to a value between 0 and 1.
    /// </summary>
    [Inspect(1)]
    public float Difficulty
    {
        get
        {
            return difficulty;
        }
        set
        {
            // Out-of-range values are ignored, not clamped: setting 1.5 or -0.2 leaves the
            // previous difficulty in place, and NaN fails both comparisons.
            if (value >= 0 && value <= 1)
                difficulty = value;
        }
    }

    void Update()
    {
        // Each check runs on its own list and raises its own events; the order only decides which
        // listeners hear first within a frame.
        UpdateFitRabbits();
        UpdateTurtles();
        UpdateSpiders();
    }

    public void AddActiveFitRabbit(TerrainSequenceTraveler fitRabbit)
    {
        // Adding the same traveler twice puts it twice in each list, and List.Remove on dump takes
        // out only the first copy.
        activeFitRabbits.Add(fitRabbit);

        pendingFitRabbits.Add(fitRabbit);

        if (debug)
            Debug.LogFormat("Active Fit Rabbits + 1, total={0}", activeFitRabbits.Count);
    }

    public void RemoveActiveFitRabbit(TerrainSequenceTraveler fitRabbit)
    {
        activeFitRabbits.Remove(fitRabbit);

        if (debug)
            Debug.LogFormat("Active Fit Rabbits - 1, total={0}", activeFitRabbits.Count);
    }

    public event Action<TerrainSequenceTraveler> OnOvertakeFitRabbit;

    /// <summary>
    /// Compares tangent values only, so a rabbit counts as overtaken as soon as the wok rabbit is
    /// ahead along the path, at any height. Each rabbit fires once, because it leaves the pending
    /// list in the same step.
    /// </summary>
    void UpdateFitRabbits()
    {
        for (int i = pendingFitRabbits.Count - 1; i >= 0; i--) // IMPORTANT: Traverse the list downwards to avoid problems with its own concurrent modification.
        {
            TerrainSequenceTraveler fitRabbit = pendingFitRabbits[i];

            // Example: a rabbit at 120 and the wok rabbit at 121 is overtaken; equal values are
            // not, so it is checked again next frame.
            if (fitRabbit.GetPositionInSequence().tangentValue < wokRabbitTerrainTraveller.GetPositionInSequence().tangentValue)
            {
                // Removing by value takes the first match, which is the element at i when there
                // are no duplicates; going downward means the removal never shifts an entry still
                // to be visited.
                pendingFitRabbits.Remove(fitRabbit);

                if (OnOvertakeFitRabbit != null)
                {
                    OnOvertakeFitRabbit(fitRabbit);
                }
            }
        }
    }

    public event Action<GameObject> OnCrushFitRabbit;

    public event Action<GameObject> OnAutoDefeatFitRabbit;

    public event Action<GameObject> OnHitFitRabbit;

    /// <summary>
    /// Invincibility wins over angle, and a hit is raised only when neither invincibility nor the
    /// angle window applies and ghosting is off. The window is strictly between -30 and -150: -90
    /// crushes, while -20 or -160 falls to the hit branch, or to nothing at all while ghosting.
    /// </summary>
    public void CollideWithFitRabbit(Collider2D fitRabbit, float angle, bool ghosting, bool invincibilityIsActive)
    {
        if (invincibilityIsActive)
        {
            FitRabbit actualFitRabbit = fitRabbit.GetComponent<FitRabbit>();
            actualFitRabbit.Defeat();

            if (OnAutoDefeatFitRabbit != null)
            {
                OnAutoDefeatFitRabbit(fitRabbit.gameObject);
            }

            if (OnClaimCoins != null)
            {
                // The coin amount is drawn from the enemy on each call, and OnClaimCoins fires
                // after the kind-specific event.
                OnClaimCoins(fitRabbit.gameObject, actualFitRabbit.GetRandomCoinsAmount());
            }
        }
        else if (angle < -30f && angle > -150f)
        {
            FitRabbit actualFitRabbit = fitRabbit.GetComponent<FitRabbit>();
            actualFitRabbit.Defeat();

            if (OnCrushFitRabbit != null)
            {
                OnCrushFitRabbit(fitRabbit.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(fitRabbit.gameObject, actualFitRabbit.GetRandomCoinsAmount());
            }
        }
        else if (!ghosting)
        {
            if (OnHitFitRabbit != null)
            {
                OnHitFitRabbit(fitRabbit.gameObject);
            }
        }
    }

    public void AddActiveEnemy(AbstractEnemy enemy)
    {
        activeEnemies.Add(enemy);
    }

    public void RemoveActiveEnemy(AbstractEnemy enemy)
    {
        activeEnemies.Remove(enemy);
    }

    public void FreezeEnemies()
    {
        // Only enemies in the list now are frozen; enemiesAreFrozen covers those spawned
        // afterwards.
        foreach (AbstractEnemy enemy in activeEnemies)
        {
            enemy.Freeze();
        }

        enemiesAreFrozen = true;
    }

    /// <summary>
    /// Calls Unfreeze on every active enemy whether or not FreezeEnemies ran before.
    /// </summary>
    public void UnfreezeEnemies()
    {
        foreach (AbstractEnemy enemy in activeEnemies)
        {
            enemy.Unfreeze();
        }

        enemiesAreFrozen = false;
    }

    public event Action<GameObject> OnGrabCoin;

    /// <summary>
    /// Any contact collects, whatever the angle; the coin is deactivated before OnGrabCoin is
    /// raised.
    /// </summary>
    public void CollideWithCoin(Collider2D coin, float angle)
    {
        coin.gameObject.SetActive(false);

        if (OnGrabCoin != null)
        {
            OnGrabCoin(coin.gameObject);
        }
    }

    public void AddActiveTurtle(TerrainSequenceTraveler turtle)
    {
        activeTurtles.Add(turtle);

        pendingTurtles.Add(turtle);

        if (debug)
            Debug.LogFormat("Active Turtles + 1, total={0}", activeTurtles.Count);
    }

    public void RemoveActiveTurtle(TerrainSequenceTraveler turtle)
    {
        activeTurtles.Remove(turtle);

        if (debug)
            Debug.LogFormat("Active Turtles - 1, total={0}", activeTurtles.Count);
    }

    public event Action<TerrainSequenceTraveler> OnJumpTurtle;

    /// <summary>
    /// Passing a turtle counts as a jump only if the wok rabbit's normal value is above the
    /// turtle's in the frame it passes. Either way the turtle leaves the pending list, so it is
    /// judged once.
    /// </summary>
    void UpdateTurtles()
    {
        for (int i = pendingTurtles.Count - 1; i >= 0; i--) // IMPORTANT: Traverse the list downwards to avoid problems with its own concurrent modification.
        {
            TerrainSequenceTraveler turtle = pendingTurtles[i];

            PathVector turtlePosition = turtle.GetPositionInSequence();
            PathVector wokPosition = wokRabbitTerrainTraveller.GetPositionInSequence();

            if (turtlePosition.tangentValue < wokPosition.tangentValue)
            {
                pendingTurtles.Remove(turtle);   // Since it's now a passed turtle.

                // Example: turtle normal 0.5 and wok 1.2 raises OnJumpTurtle; wok 0.3 raises
                // nothing.
                if (wokPosition.normalValue > turtlePosition.normalValue && OnJumpTurtle != null) // Is player above?
                {
                    OnJumpTurtle(turtle);
                }
            }
        }
    }

    public event Action<GameObject> OnAutoDefeatTurtle;

    public event Action<GameObject> OnBounceTurtle;

    public event Action<GameObject> OnHitTurtle;

    /// <summary>
    /// Same branch order and angle window as CollideWithFitRabbit, but the from-above branch does
    /// not call Defeat: it raises OnBounceTurtle and claims coins with the turtle left undefeated.
    /// </summary>
    public void CollideWithTurtle(Collider2D turtle, float angle, bool ghosting, bool invincibilityPowerUp)
    {
        if (invincibilityPowerUp)
        {
            Turtle actualTurtle = turtle.GetComponent<Turtle>();
            actualTurtle.Defeat();

            if (OnAutoDefeatTurtle != null)
            {
                OnAutoDefeatTurtle(turtle.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(turtle.gameObject, actualTurtle.GetRandomCoinsAmount());
            }
        }
        else if (angle < -30f && angle > -150f)
        {
            Turtle actualTurtle = turtle.GetComponent<Turtle>();

            if (OnBounceTurtle != null)
            {
                OnBounceTurtle(turtle.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(turtle.gameObject, actualTurtle.GetRandomCoinsAmount());
            }
        }
        else if (!ghosting)
        {
            if (OnHitTurtle != null)
            {
                OnHitTurtle(turtle.gameObject);
            }
        }
    }

    public void AddActiveSpider(TerrainSequenceTraveler spider)
    {
        activeSpiders.Add(spider);

        pendingSpiders.Add(spider);

        if (debug)
            Debug.LogFormat("Active Spiders + 1, total={0}", activeSpiders.Count);
    }

    public void RemoveActiveSpider(TerrainSequenceTraveler spider)
    {
        activeSpiders.Remove(spider);

        if (debug)
            Debug.LogFormat("Active Spiders - 1, total={0}", activeSpiders.Count);
    }

    public event Action<TerrainSequenceTraveler> OnAvoidSpider;

    /// <summary>
    /// Unlike the turtle check, height is not compared: passing a spider always raises
    /// OnAvoidSpider, once per spider.
    /// </summary>
    void UpdateSpiders()
    {
        for (int i = pendingSpiders.Count - 1; i >= 0; i--) // IMPORTANT: Traverse the list downwards to avoid problems with its own concurrent modification.
        {
            TerrainSequenceTraveler spider = pendingSpiders[i];

            PathVector spiderPosition = spider.GetPositionInSequence();
            PathVector wokPosition = wokRabbitTerrainTraveller.GetPositionInSequence();

            if (spiderPosition.tangentValue < wokPosition.tangentValue)
            {
                pendingSpiders.Remove(spider);   // Since it's now a passed spider.

                if (OnAvoidSpider != null)
                {
                    OnAvoidSpider(spider);
                }
            }
        }
    }

    public event Action<GameObject> OnCrushSpider;

    public event Action<GameObject> OnAutoDefeatSpider;

    public event Action<GameObject> OnHitSpider;

    public void CollideWithSpider(Collider2D spider, float angle, bool ghosting, bool invincibilityIsActive)
    {
        if (invincibilityIsActive)
        {
            Spider actualSpider = spider.GetComponent<Spider>();
            actualSpider.Defeat();

            if (OnAutoDefeatSpider != null)
            {
                OnAutoDefeatSpider(spider.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(spider.gameObject, actualSpider.GetRandomCoinsAmount());
            }
        }
        else if (angle < -30f && angle > -150f)
        {
            Spider actualSpider = spider.GetComponent<Spider>();
            actualSpider.Defeat();

            if (OnCrushSpider != null)
            {
                OnCrushSpider(actualSpider.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(spider.gameObject, actualSpider.GetRandomCoinsAmount());
            }
        }
        else if (!ghosting)
        {
            if (OnHitSpider != null)
            {
                OnHitSpider(spider.gameObject);
            }
        }
    }

    public event Action<GameObject> OnCrushHangingSpider;

    public event Action<GameObject> OnAutoDefeatHangingSpider;

    public event Action<GameObject> OnHitHangingSpider;

    /// <summary>
    /// Hanging spiders use a narrower crush window, strictly between -45 and -135: an angle of -40
    /// crushes a ground spider but not a hanging one.
    /// </summary>
    public void CollideWithHangingSpider(Collider2D hangingSpider, float angle, bool ghosting, bool invincibilityIsActive)
    {
        if (invincibilityIsActive)
        {
            HangingSpider actualHangingSpider = hangingSpider.GetComponent<HangingSpider>();
            actualHangingSpider.Defeat();

            if (OnAutoDefeatHangingSpider != null)
            {
                OnAutoDefeatHangingSpider(hangingSpider.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(hangingSpider.gameObject, actualHangingSpider.GetRandomCoinsAmount());
            }
        }
        else if (angle < -45f && angle > -135f)
        {
            HangingSpider actualHangingSpider = hangingSpider.GetComponent<HangingSpider>();
            actualHangingSpider.Defeat();

            if (OnCrushHangingSpider != null)
            {
                OnCrushHangingSpider(actualHangingSpider.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(hangingSpider.gameObject, actualHangingSpider.GetRandomCoinsAmount());
            }
        }
        else if (!ghosting)
        {
            if (OnHitHangingSpider != null)
            {
                OnHitHangingSpider(hangingSpider.gameObject);
            }
        }
    }

    public event Action<GameObject> OnCrushPrairieDog;

    public event Action<GameObject> OnAutoDefeatPrairieDog;

    public event Action<GameObject> OnHitPrairieDog;

    public void CollideWithPrairieDog(Collider2D prairieDog, float angle, bool ghosting, bool invincibilityIsActive)
    {
        if (invincibilityIsActive)
        {
            // The component is searched from the collider's object upward through its parents, so
            // the collider can sit on a child; the events still pass the collider's own
            // GameObject.
            PrairieDog actualPrairieDog = prairieDog.GetComponentInParent<PrairieDog>();
            actualPrairieDog.Defeat();

            if (OnAutoDefeatPrairieDog != null)
            {
                OnAutoDefeatPrairieDog(prairieDog.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(prairieDog.gameObject, actualPrairieDog.GetRandomCoinsAmount());
            }
        }
        else if (angle < -30f && angle > -150f)
        {
            PrairieDog actualPrairieDog = prairieDog.GetComponentInParent<PrairieDog>();
            actualPrairieDog.Defeat();

            if (OnCrushPrairieDog != null)
            {
                OnCrushPrairieDog(prairieDog.gameObject);
            }

            if (OnClaimCoins != null)
            {
                OnClaimCoins(prairieDog.gameObject, actualPrairieDog.GetRandomCoinsAmount());
            }
        }
        else if (!ghosting)
        {
            if (OnHitPrairieDog != null)
            {
                OnHitPrairieDog(prairieDog.gameObject);
            }
        }
    }

    public void AddActiveSurpriseBox(TerrainSequenceTraveler surpriseBox)
    {
        activeSurpriseBoxes.Add(surpriseBox);

        if (debug)
            Debug.LogFormat("Active Surprise Boxes + 1, total={0}", activeSurpriseBoxes.Count);
    }

    public void RemoveActiveSurpriseBox(TerrainSequenceTraveler surpriseBox)
    {
        activeSurpriseBoxes.Remove(surpriseBox);

        if (debug)
            Debug.LogFormat("Active Surprise Boxes - 1, total={0}", activeSurpriseBoxes.Count);
    }

    public void HideSurpriseBoxes()
    {
        // Only hides the boxes; they stay in the list until their sequencer dumps them.
        for (int i = 0; i < activeSurpriseBoxes.Count; i++)
        {
            activeSurpriseBoxes[i].gameObject.SetActive(false);
        }
    }

    public event Action<GameObject> OnHitSurpriseBox;

    public void CollideWithSurpriseBox(Collider2D surpriseBox)
    {
        // Only a counted hit updates the hit time; two hits 1.5 s apart with a 2 s interval means
        // the second is dropped.
        float elapsedTimeSinceLastHit = Time.time - lastSurpriseBoxHitTime;
        if (elapsedTimeSinceLastHit > surpriseBoxHit_minInterval)
        {
            lastSurpriseBoxHitTime = Time.time;
            surpriseBox.gameObject.SetActive(false);

            if (OnHitSurpriseBox != null)
            {
                OnHitSurpriseBox(surpriseBox.gameObject);
            }
        }
    }

    /// <summary>
    /// Raised by each enemy CollideWith method in both the auto-defeat and the crush or bounce
    /// branch, and never on a plain hit.
    /// </summary>
    public event ClaimCoinsEvent OnClaimCoins;

    public delegate void ClaimCoinsEvent(GameObject enemy, int coinsAmount);

    public string GetCurrentSegment(float distance)
    {
        // Only the first sequencer answers, whatever the others hold; Awake ensures there is one.
        return itemsSequencers[0].GetInfo(distance);
    }
}
