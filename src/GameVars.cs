/*
 * Holds the values of one run: coin counts, achievements, distance, continues used and creature
 * counters. Coin calls raise OnGrabCoins with the raw amount and add it to a run total. They then
 * credit AppModel's bank coins, doubled when the doubler is on. Distance and the counters raise
 * their change events only when the new value differs, so assigning the current value is silent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameVars : MonoBehaviour
{
    public bool coinsDoublerEnabled;

    //Achievement Related
    public event System.Action<int> OnGrabCoins;
    /// <summary>
    /// Example: amount 5 with the doubler on gives OnGrabCoins 5 and adds 5 to
    /// CoinsPickedUpThisRun, but adds 10 to BankCoins. Doubling comes after the run total, so run
    /// stats count raw coins.
    /// </summary>
    public void GrabCoins( int amount ){
        if( OnGrabCoins != null )
            OnGrabCoins( amount );

        CoinsPickedUpThisRun += amount;

        if(coinsDoublerEnabled)
            amount *= 2;

		MonoSingleton<AppModel>.Get().appVars.BankCoins +=  amount ;
    }

    /// <summary>
    /// Works like GrabCoins but adds to CoinsBouncedThisRun, and it raises the same OnGrabCoins
    /// event, so listeners receive grabbed and bounced coins alike.
    /// </summary>
    public void BounceCoins( int amount ){
        if(OnGrabCoins != null)
            OnGrabCoins(amount);

        CoinsBouncedThisRun += amount;

        if(coinsDoublerEnabled)
            amount *= 2;

		MonoSingleton<AppModel>.Get().appVars.BankCoins += amount;
    }

    public int CoinsPickedUpThisRun, CoinsBouncedThisRun, CoinsAchievedThisRun;
    public List< AchievementNewModel > AchievementsThisRun;
       
	//Setting PlayStats
    public void SetAchievement( AchievementNewModel achievement){

        // Creates the list on first use when it is null; the same achievement added twice appears
        // twice.
        if (AchievementsThisRun == null)
            AchievementsThisRun = new List<AchievementNewModel>();

        AchievementsThisRun.Add(achievement);
    }

    /// <summary>
    /// Returns raw, undoubled coins; for example 7 picked up and 3 bounced give 10.
    /// </summary>
    public int CoinsCollected(){
        return CoinsPickedUpThisRun + CoinsBouncedThisRun;
    }

    public event System.Action<float> OnDistanceChange;
    float distanceThisRun;
    public float Distance {
		get { return distanceThisRun; }
		set { 
			// Exact float comparison decides whether OnDistanceChange fires.
			if( value != distanceThisRun ){
                distanceThisRun = value;
                if( OnDistanceChange != null )
                    OnDistanceChange( distanceThisRun );
            }
		}
	}

    public int continuesUsed;

    public bool CanContinue(){

        // With three continue prices, continuesUsed of 0, 1 and 2 allow a continue, so three
        // continues in all.
        return continuesUsed < MonoSingleton<AppModel>.Get().storeModel.ContinuePrices.Length;
    }

    public event System.Action<int> OnJumpedRabbitsChange;
    [SerializeField]
    int jumpedRabbits;
    public int JumpedRabbits {
        get { return jumpedRabbits; }
        set {
            if( value != jumpedRabbits ){
                jumpedRabbits = value;
                if( OnJumpedRabbitsChange != null )
                    OnJumpedRabbitsChange( jumpedRabbits );
            }
        }
    }

    public event System.Action<int> OnJumpedTurtlesChange;
    [SerializeField]
    int jumpedTurtles;
    public int JumpedTurtles {
        get { return jumpedTurtles; }
        set {
            if( value != jumpedTurtles ){
                jumpedTurtles = value;
                if( OnJumpedTurtlesChange != null )
                    OnJumpedTurtlesChange( jumpedTurtles );
            }
        }
    }

    public event System.Action<int> OnJumpedSpidersChange;
    [SerializeField]
    int jumpedSpiders;
    public int JumpedSpiders {
        get { return jumpedSpiders; }
        set {
            if( value != jumpedSpiders ){
                jumpedSpiders = value;
                if( OnJumpedSpidersChange != null )
                    OnJumpedSpidersChange( jumpedSpiders );
            }
        }
    }

    public event System.Action<int> OnCrushedPrairieDogsChange;
    [SerializeField]
    int jumpedPrairieDogs;
    public int JumpedPrairieDogs {
        get { return jumpedPrairieDogs; }
        set {
            if( value != jumpedPrairieDogs ){
                jumpedPrairieDogs = value;
                if( OnCrushedPrairieDogsChange != null )
                    OnCrushedPrairieDogsChange( jumpedPrairieDogs );
            }
        }
    }

    public event System.Action<int> OnRabbitsInARowChange;
    [SerializeField]
    int rabbitsInARow;
    public int RabbitsInARow {
        get { return rabbitsInARow; }
        set {
            // Setting zero when the streak is already zero raises no event.
            if( value != rabbitsInARow ){
                rabbitsInARow = value;
                if( OnRabbitsInARowChange != null )
                    OnRabbitsInARowChange( rabbitsInARow );
            }
        }   
    }
}
