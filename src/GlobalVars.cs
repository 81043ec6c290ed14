/*
 * Keeps one persistent object for the game's settings, player progress, server locations and store
 * data. Awake keeps the first instance across scenes and destroys any later copy. SetData then
 * either seeds first-run values and saves them, or calls LoadData, which reads PlayerPrefs and
 * credits free lives and deal skips from the wall-clock time that has passed. SaveData writes the
 * state back to PlayerPrefs. The nested banner, promo and deal records each have a coroutine that
 * downloads an image and caches it as a PNG in persistentDataPath, or reloads that cached file,
 * and then sets a loaded flag. URL builders join the base URL, the server folder and the file
 * names, and lookup helpers read prices, durations and SKUs from collections this class declares
 * but does not fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.IO;
using MiniJSON;

class GlobalVars : MonoBehaviour
{

	/// <summary>
	/// Awake switches this to "debug/" when DEBUG is set. GetDataURL puts it into the data URL, and
	/// GetAdminURL compares it to choose the test admin file.
	/// </summary>
	private string SERVERFOLDER = "release/";

	[System.NonSerialized]
	public int ADMINFILEVERSION = 2; //This is the version we want to be on, if we go above this version, we need to update our apk, 2 is for the concept deals, 1 was the original, everything after this needs to force an update.
	[System.NonSerialized]
	public int ServerAdminFileVersion = 1; //This is the version on the server
	[System.NonSerialized]
	public string ServerMaintenance = "off";
	[System.NonSerialized]
	public string SalesFlag = "on";
	[System.NonSerialized]
	public string ForcedUpdateFlag = "on";

	/// <summary>
	/// SetDefaultVars copies this into ServerVersionNumber.
	/// </summary>
	[System.NonSerialized]
	public int DEFAULTVERSIONUMBER = 1110009;
	[System.NonSerialized]
	public int ServerVersionNumber = 1110004;

	[System.NonSerialized]
	public string DataAccess = "on";

	[System.NonSerialized]
	public string datafilebaseurl = "http://gamedata.example/android/datafiles/googleplay/wokrabbit/";

	[System.NonSerialized]
	public string AdsFlag = "on";

	[System.NonSerialized]
	public int BannersToShow = 1;

	[System.NonSerialized]
	public string DEFAULTNAME1 = "Super Space Snake";
	[System.NonSerialized]
	public string DEFAULTNAME2 = "Lots of Slots";
	[System.NonSerialized]
	public string DEFAULTNAME3 = "Frosty Jump";

	[System.NonSerialized]
	public string DEFAULTBANNERURL1 = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.superspaceserpentfiretv";
	[System.NonSerialized]
	public string DEFAULTBANNERURL2 = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.lotsoslots2017";
	[System.NonSerialized]
	public string DEFAULTBANNERURL3 = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.frostyjump";

	[System.NonSerialized]
	public string DEFAULTBANNERTVURL1 = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.superspaceserpentfiretv";
	[System.NonSerialized]
	public string DEFAULTBANNERTVURL2 = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.lotsoslots2017tv";
	[System.NonSerialized]
	public string DEFAULTBANNERTVURL3 = "http://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.frostyjumptv";

	[System.NonSerialized]
	public string DEFAULTIMAGEURL1 = "http://gamedata.example/android/adfiles/amazon/ad55.png";
	[System.NonSerialized]
	public string DEFAULTIMAGEURL2 = "http://gamedata.example/android/adfiles/amazon/ad59.png";
	[System.NonSerialized]
	public string DEFAULTIMAGEURL3 = "http://gamedata.example/android/adfiles/amazon/ad57.png";

	/// <summary>
	/// SetDefaultVars copies these into StartingLives, MaxLives, FreeLivesAmount and
	/// FreeLivesMinutes. Until then those public fields keep their own initial values.
	/// </summary>
	[System.NonSerialized]
	private int DEFAULTSTARTINGLIVES = 5;
	[System.NonSerialized]
	private int DEFAULTMAXLIVES = 5;

	[System.NonSerialized]
	private int DEFAULTFREELIVESAMOUNT = 1;
	[System.NonSerialized]
	private int DEFAULTFREELIVESMINUTES = 10;

	[System.NonSerialized]
	private int DEFAULTLIVES1AMOUNT = 30;
	[System.NonSerialized]
	private int DEFAULTLIVES2AMOUNT = 200;
	[System.NonSerialized]
	private int DEFAULTLIVES3AMOUNT = 450;
	[System.NonSerialized]
	private int DEFAULTLIVES4AMOUNT = 1000;

	[System.NonSerialized]
	private int DEFAULTRECHARGECOST = 500;

	[System.NonSerialized]
	private int DEFAULTPURCHASESET1 = 1;
	[System.NonSerialized]
	private int DEFAULTPURCHASESET2 = 2;

	[System.NonSerialized]
	private string DEFAULTPURCHASESKU1 = "wokrabbittvunlockgame2";
	[System.NonSerialized]
	private string DEFAULTPURCHASESKU2 = "wokrabbittvunlockgame";
	[System.NonSerialized]
	private string DEFAULTPURCHASESKU3 = "wokrabbittvunlockgame3";
	[System.NonSerialized]
	private string DEFAULTPURCHASESKU4 = "wokrabbittvunlockgame4";
	[System.NonSerialized]
	private string DEFAULTPURCHASESKU5 = "wokrabbittvunlockgame5";
	[System.NonSerialized]
	private string DEFAULTPURCHASESKUCOIN2X = "wokrabbittvcoins2x";

	[System.NonSerialized]
	public string DEFAULTPRICE1 = "$0.99";
	[System.NonSerialized]
	public string DEFAULTPRICE2 = "$1.99";
	[System.NonSerialized]
	public string DEFAULTPRICE3 = "$2.99";
	[System.NonSerialized]
	public string DEFAULTPRICE4 = "$3.99";
	[System.NonSerialized]
	public string DEFAULTPRICE5 = "$5.99";

	private int[] activeLanguages = new int[4]; 
	private string[] strLanguages = new string[4];
	private int languageID;
	private int languageSelId;
	private Languages DEFAULTLANGUAGE;
	private bool LANGUAGESELECT;

	/// <summary>
	/// GetDataURL uses datafilename as the last part of the data URL, and SaveData stores
	/// dataVersionNumber under "dataVersionNumber".
	/// </summary>
	[System.NonSerialized]
	public string datafilename = "1110006.txt";
	[System.NonSerialized]
	public int dataVersionNumber = 1110006;
	[System.NonSerialized]
	private string adminfilename = "wokadmin.txt";
	[System.NonSerialized]
	private string admintestfilename = "wokadmintest.txt";

	[System.NonSerialized]
	public string DealsBaseURL = "http://gamedata.example/android/adfiles/googleplay/wok/";
	[System.NonSerialized]
	public string DealsFileName = "wokdeals.txt";
	[System.NonSerialized]
	public int DealsVersion = 0;
	[System.NonSerialized]
	public int ServerDealsVersion = 0;
	[System.NonSerialized]
	public bool GoToNextDeal = false;

	[System.NonSerialized]
	public WokPromo Promo;
	[System.NonSerialized]
	public bool PromoDisplayed;

	[System.NonSerialized]
	public int gameUnlocked;
	[System.NonSerialized]
	public int CoinDoublerUnlocked;
	[System.NonSerialized]
	public string PermanentID;
	[System.NonSerialized]
	public int TotalLaunches;
	[System.NonSerialized]
	public int TotalPlays;
	[System.NonSerialized]
	public int Lives;
	[System.NonSerialized]
	public int lastScore;
	[System.NonSerialized]
	public int highScore;
	[System.NonSerialized]
	public bool showHelp;
	[System.NonSerialized]
	public int TotalCoins;
	[System.NonSerialized]
	public int RechargeCost;

	/// <summary>
	/// Start of the current free-life period. LoadData and getSecondsLeft measure elapsed seconds
	/// from today. lastLoginString is its "G" text, which is stored in PlayerPrefs and read back
	/// with Convert.ToDateTime under the current culture.
	/// </summary>
	private DateTime today;
	private string lastLoginString;
	/// <summary>
	/// Start of the current deal-rotation period, handled the same way as today/lastLoginString but
	/// through lastDealString.
	/// </summary>
	private DateTime DealDay;
	private string lastDealString;

	[System.NonSerialized]
	public int NumberOfDealSkips;
	[System.NonSerialized]
	public bool soundsOn;
	[System.NonSerialized]
	public bool musicOn;
	[System.NonSerialized]
	public bool voicesOn;
	[System.NonSerialized]
	public int thisAd;
	private int parseIx;

	[System.NonSerialized]
	public LoadingState IsLoading;
	[System.NonSerialized]
	public GameStates GameState;

	[System.NonSerialized]
	public int MaxLives;
	[System.NonSerialized]
	public int FreeLivesAmount;
	[System.NonSerialized]
	public int FreeLivesMinutes;
	[System.NonSerialized]
	public int FreeCoins;

	/// <summary>
	/// One advertised banner: its name, store links, image source and the loaded image.
	/// SetDefaultVars adds three of these with the built-in defaults.
	/// </summary>
	public class Banners
	{
		public string bannerName;
		public string bannerURL;
		public string bannerTVURL;
		public string imageURL;
		string BannerName = "Banner";
		string BannerType = ".png";
		public Texture2D BannerImage;
		public bool BannerIsLoaded = false;

		public Banners()
		{
			this.bannerName = null;
			this.bannerURL = null;
			this.bannerTVURL = null;
			this.imageURL = null;
			BannerIsLoaded = false;
		}

		public IEnumerator GetBannerImageFromServerAndSave(int index, bool getNew)
		{
			WWW www = null;
			if(getNew)
			{
				www = new WWW(imageURL);
				yield return www;
				if(string.IsNullOrEmpty(www.error))
				{
					BannerImage = www.texture;
					byte[] bytes = BannerImage.EncodeToPNG();
					// The cache name comes from the index. For example, index 2 gives
					// persistentDataPath + "/Banner2.png", which is the same path the else branch
					// reads.
					string pathToImage = Application.persistentDataPath + "/" + BannerName + index.ToString() + BannerType;
					System.IO.File.WriteAllBytes(pathToImage, bytes);
				}
			}
			else
			{
				string pathToImage = Application.persistentDataPath + "/" + BannerName + index.ToString() + BannerType;
				www = new WWW("file:///" + pathToImage);
				yield return www;
				BannerImage = www.texture;
			}

			www.Dispose();
			www = null;
			BannerIsLoaded = true;
		}
	}

	/// <summary>
	/// Promo settings and image. The claimed flag and PromoVersion are read from PlayerPrefs when
	/// it is constructed, and Awake builds one of these each time it runs.
	/// </summary>
	public class WokPromo
	{
		public string PromoFileName = "promo1.txt";
		public int PromoVersion;
		public string PromoImageURL = "http://gamedata.example/android/adfiles/googleplay/wok/wokpromo20180419.png";
		public int PromoOn;

		public string PromoAction = "Coins";
		public string PromoButtonText = "Buy Now";
		public string PromoSKU = "com.ixvanix.wokrabbitgooglecoins01";
		public int PromoIndex = 1;
		public string PromoPrice = "$1.99";
		public int PromoAmount = 4000;

		public int PromoButtonX;
		public int PromoButtonY = -200;
		public int PromoButtonWidth = 300;
		public int PromoButtonHeight = 100;

		public Texture2D PromoImage;
		public bool PromoIsLoaded;

		private bool promoClaimed;
		public bool PromoClaimed
		{
			get { return promoClaimed; }
			// Writes through to PlayerPrefs and saves straight away, so a claim survives an exit.
			// True is stored as 1, which matches the == 1 test in the constructor.
			set
			{
				int newValue = (value) ? 1 : 0;
				PlayerPrefs.SetInt("PromoClaimed", newValue);
				PlayerPrefs.Save();
				promoClaimed = value;
			}
		}

		public WokPromo()
		{
			int tempPromoClaimed = PlayerPrefs.GetInt("PromoClaimed", 0);
			promoClaimed = (tempPromoClaimed == 1) ? true : false;

			PromoVersion = PlayerPrefs.GetInt("PromoVersion", 0);

		}

		/// <summary>
		/// Same download-or-reload pattern as the banner coroutine, but it always uses a single
		/// "Promo.png" cache file. PromoIsLoaded is set even when the download fails.
		/// </summary>
		public IEnumerator SavePromoImageToFile(bool getNewPromoImage)
		{
			WWW www;
			string pathToImage;
			if(getNewPromoImage)
			{
				www = new WWW(PromoImageURL);
				yield return www;
				if(string.IsNullOrEmpty(www.error))
				{
					PromoImage = www.texture;
					byte[] bytes = PromoImage.EncodeToPNG();
					pathToImage = Application.persistentDataPath + "/" + "Promo.png";
					System.IO.File.WriteAllBytes(pathToImage, bytes);
				}
			}
			else
			{
				pathToImage = Application.persistentDataPath + "/" + "Promo.png";
				www = new WWW("file:///" + pathToImage);
				yield return www;
				PromoImage = www.texture;
			}

			www.Dispose();
			www = null;
			PromoIsLoaded = true;
		}		
	}

	public class SkinsProduct
	{
		public string name;
		public string price;
	}

	public class PowerUpProduct
	{
		public string name;
		public string amount;
		public string price;
	}

	public class PurchaseProduct
	{
		public string name;
		public string amount;
		public string price;
		public string sku;
		public string percent;
	}

	/// <summary>
	/// One deal offer. Its numeric fields are kept as strings. ImageName names both the server
	/// image (relative to DealsBaseURL) and the local cache file.
	/// </summary>
	public class DealsProduct
	{
		public string Name;
		public string ImageName;
		public string PermanentIndex;
		public string ConsumableIndex;
		public string SkinIndex;
		public string sku;
		public string CoinsAmount;
		public string value;
		public string price;
		public string savedDollarAmount;
		public bool SkipThisDeal;
		public bool DealIsLoaded;

		public Texture2D DealsImage;

		public DealsProduct() 
		{
		}

		/// <summary>
		/// Resolves ImageName inside persistentDataPath. It returns null for an empty name, or when
		/// the resolved path ends up outside that directory, as with "../x.png" or an absolute
		/// path. The prefix gets a trailing separator so that a sibling directory whose name starts
		/// with the same text does not pass the ordinal StartsWith test.
		/// </summary>
		private string GetDealsImagePath()
		{
			if(string.IsNullOrEmpty(ImageName))
				return null;
			string baseDir = Path.GetFullPath(Application.persistentDataPath);
			string fullPath = Path.GetFullPath(Path.Combine(baseDir, ImageName));
			string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
			if(!fullPath.StartsWith(prefix, StringComparison.Ordinal))
				return null;
			return fullPath;
		}

		/// <summary>
		/// Downloads DealsBaseURL + ImageName and keeps the texture when there is no error. The PNG
		/// is written only when GetDealsImagePath accepts the name, so a rejected name still shows
		/// the image but is not cached. This needs GlobalVars.Instance to be set already.
		/// </summary>
		public IEnumerator SaveDealsImageToFile(bool getNewDealsImage)
		{
			WWW www;
			if(getNewDealsImage)
			{
				string DealsImageURL = GlobalVars.Instance.DealsBaseURL + ImageName;

				www = new WWW(DealsImageURL);
				yield return www;
				if(string.IsNullOrEmpty(www.error))
				{
					DealsImage = www.texture;
					string pathToImage = GetDealsImagePath();
					if(pathToImage != null)
					{
						byte[] bytes = DealsImage.EncodeToPNG();
						System.IO.File.WriteAllBytes(pathToImage, bytes);
					}
				}
			}
			else
			{
				string pathToImage = GetDealsImagePath();
				if(pathToImage == null)
				{
					// The flag is set before the early exit so that anything waiting on
					// DealIsLoaded does not wait forever. DealsImage stays unset in this case.
					DealIsLoaded = true;
					yield break;
				}
				www = new WWW("file:///" + pathToImage);
				yield return www;
				DealsImage = www.texture;
			}

			www.Dispose();
			www = null;
			DealIsLoaded = true;
		}
	}

	public enum GameStates
	{
		MainMenu,
		Pause,
		Continue,
		Game
	}

	/// <summary>
	/// ENGLISH to PORTUGUESE take 0 to 3, and NONE is explicitly -1.
	/// </summary>
	enum Languages
	{
		ENGLISH,
		SPANISH,
		FRENCH,
		PORTUGUESE,
		NONE = -1,
	}

	/// <summary>
	/// Startup and loading stages. The current value is kept in IsLoading.
	/// </summary>
	public enum LoadingState
	{
		AppStart,
		LoadingAdmin,
		LoadingAdminFinished,
		LoadingDeals,
		LoadingDealsFinished,
		LoadingData,
		LoadingDataFinished,
		LoadingTimeOut,
		GetIAPUser,
		GetIAPUserFinished,
		GetIAPPurchasePrices,
		GetIAPPurchasePricesFinished,
		GetIAPGetPrevious,
		GetIAPGetPreviousFinished,
		ServerAllDataFinished,
		ServerError,
		StartMenus,
		LoadingPromo,
		LoadingPromoFinished,
		VersionScreen, // Temporary Version Screen
		GoogleIAPInit,
		GoogleIAPFinished
	}

	[System.NonSerialized]
	public int TimeoutTimer = 1000;
	[System.NonSerialized]
	public string GADEBUG = "off";
	/// <summary>
	/// This starting value of 10 applies only until SetDefaultVars replaces it with
	/// DEFAULTSTARTINGLIVES.
	/// </summary>
	[System.NonSerialized]
	public int StartingLives = 10;
	/// <summary>
	/// Length of one deal period. At 8 it gives 8 * 60 * 60 = 28800 seconds in LoadData and
	/// getDealSecondsLeft.
	/// </summary>
	[System.NonSerialized]
	public int DealRotationHours = 8;

	/// <summary>
	/// Inspector switches: DEBUG changes the server folder in Awake, FIRSTRUNDEBUG makes SetData
	/// take the first-run path, and IAPBYPASS is not read in this class.
	/// </summary>
	public bool DEBUG = false;
	public bool FIRSTRUNDEBUG = false;
	public bool IAPBYPASS = false;

	public Text DebugText;

	/// <summary>
	/// The static created flag, not _instance, decides which object survives. Only the first Awake
	/// sets _instance, and it stays set across scene loads.
	/// </summary>
	public static GlobalVars _instance = null;
	static bool created = false;

	public static GlobalVars Instance
	{
		get { return _instance; }
	}

	[System.NonSerialized]
	public bool purchaseComplete; // used to tell us when iap has finished and we can load data again.

	[System.NonSerialized]
	public bool PurchasesDownloaded;

	[System.NonSerialized]
	public string screenshotFilename = "GameScreen.png";

	[System.NonSerialized]
	public bool FIRETV;

	[System.NonSerialized]
	public string UserGUID;

	public bool DEBUGEditorPurchaseSuccess;

	/// <summary>
	/// Everything before the singleton check also runs on a duplicate that is about to be
	/// destroyed, including building a WokPromo from PlayerPrefs. FIRETV is true when the
	/// lower-cased device model contains "aft".
	/// </summary>
	void Awake()
	{
		Debug.Log("DEVDEBUG AWAKE!");
		PurchasesDownloaded = false;
		FIRETV = SystemInfo.deviceModel.ToLower().Contains("aft");
		Promo = new WokPromo();

		if(DEBUG)
		{
			SERVERFOLDER = "debug/";
		}

	    // The first instance becomes Instance and is kept through scene loads. Any later one
	    // destroys its own GameObject, so objects placed in other scenes never replace it.
	    if (!created) 
	    {
	      // create singleton
	      _instance = this;
	      // ensure data object persists across scenes
	      DontDestroyOnLoad(gameObject);
	      created = true;
	    } 
	    else 
	    {
	      // destroy any duplicate data objects spawning in new scenes
	      Destroy(this.gameObject);
	    }
	}

	/// <summary>
	/// The "savedFirstRun" key holds the launch count, and a missing key reads as 0, which marks a
	/// first run. The first-run branch gives Lives the current StartingLives, and LoadData reads
	/// MaxLives and FreeLivesMinutes, which are assigned in SetDefaultVars, so that should run
	/// before this. The increased count is set with SetInt and reaches disk at the next
	/// PlayerPrefs.Save.
	/// </summary>
	public void SetData()
	{
		Debug.Log("DEVDEBUG HERE!");
		// Find Out if this is the first run.
		TotalLaunches = PlayerPrefs.GetInt("savedFirstRun");
		thisAd = 0;
		if(FIRSTRUNDEBUG)
			TotalLaunches = 0;
		// if it's the first run, we need to set the variables that we want to default
		if(TotalLaunches == 0)
		{
			Debug.Log("Running for the first time!");
			Lives = StartingLives;
			Debug.Log("StartingLives = " + StartingLives + " Lives = " + Lives);
			soundsOn = true;
			musicOn = true;
			gameUnlocked = 0;
			CoinDoublerUnlocked = 0;
			DealsSelection = 0;
			highScore = 0;
			showHelp = true;
			// Both timers start now, and SaveData right after needs lastLoginString and
			// lastDealString to hold text.
			ResetTime();
			ResetDealTime();
			ResetAchievements = false;
			UserGUID = System.Guid.NewGuid().ToString();
			TotalPlays = 0;
			SaveData();
		}
		//Else we just need to load the data.
		else
		{
			LoadData();
		}
		TotalLaunches++;
		PlayerPrefs.SetInt("savedFirstRun", TotalLaunches);
	}

	/// <summary>
	/// Restarts the free-life period at the current time and refreshes the string that SaveData
	/// stores.
	/// </summary>
	public void ResetTime()
	{
		today = DateTime.Now;
		lastLoginString = today.ToString("G");
	}

	public void ResetDealTime()
	{
		DealDay = DateTime.Now;
		lastDealString = DealDay.ToString("G");
	}

	/// <summary>
	/// Adds three default banners to BannerList each time it is called, so a second call leaves six
	/// entries.
	/// </summary>
	public void SetDefaultVars()
	{
		ServerVersionNumber = DEFAULTVERSIONUMBER;
		StartingLives = DEFAULTSTARTINGLIVES;
		Debug.Log("DEFAULTSTARTINGLIVES = " + DEFAULTSTARTINGLIVES);
		MaxLives = DEFAULTMAXLIVES;
		FreeLivesAmount = DEFAULTFREELIVESAMOUNT;
		FreeLivesMinutes = DEFAULTFREELIVESMINUTES;
		// Create a Banner and fill it with defaults in case server times out.
		Banners tempBanner = new Banners();
		tempBanner.bannerName = DEFAULTNAME1;
		tempBanner.bannerURL = DEFAULTBANNERURL1;
		tempBanner.bannerTVURL = DEFAULTBANNERTVURL1;
		tempBanner.imageURL = DEFAULTIMAGEURL1;
		BannerList.Add(tempBanner);

		tempBanner = new Banners();
		tempBanner.bannerName = DEFAULTNAME2;
		tempBanner.bannerURL = DEFAULTBANNERURL2;
		tempBanner.bannerTVURL = DEFAULTBANNERTVURL2;
		tempBanner.imageURL = DEFAULTIMAGEURL2;
		BannerList.Add(tempBanner);

		tempBanner = new Banners();
		tempBanner.bannerName = DEFAULTNAME3;
		tempBanner.bannerURL = DEFAULTBANNERURL3;
		tempBanner.bannerTVURL = DEFAULTBANNERTVURL3;
		tempBanner.imageURL = DEFAULTIMAGEURL3;
		BannerList.Add(tempBanner);

		Instance.GADEBUG = "off";

		Instance.FreeCoins = 0;
	}

	/// <summary>
	/// Missing string keys fall back to the "nope" marker, which sends the code to reset the
	/// matching timer instead of parsing. Missing int keys read as 0, so sounds and music come back
	/// off when nothing was saved.
	/// </summary>
	void LoadData()
	{
		Lives = PlayerPrefs.GetInt("lives");
		Debug.Log("Loading Data: " + Lives);
		if(Lives < 0)
			Lives = 0;
		lastLoginString = PlayerPrefs.GetString("lastLoginString", "nope");
		if(string.IsNullOrEmpty(lastLoginString) || lastLoginString == "nope")
		{
			ResetTime();
		}
		else
		{
			today = Convert.ToDateTime(lastLoginString);
		}

		lastDealString = PlayerPrefs.GetString("lastDealString", "nope");
		if(string.IsNullOrEmpty(lastDealString) || lastDealString == "nope")
		{
			ResetDealTime();
		}
		else
		{
			DealDay = Convert.ToDateTime(lastDealString);
		}

		soundsOn = PlayerPrefs.GetInt("soundsOn") == 0 ? false : true;
		musicOn = PlayerPrefs.GetInt("musicOn") == 0 ? false : true;
		highScore = PlayerPrefs.GetInt("highScore");
		// An unlock already set to 1 in memory this session is kept. Otherwise the saved value is
		// used.
		if(gameUnlocked != 1)
			gameUnlocked = PlayerPrefs.GetInt("gameUnlocked");
		DealsSelection = PlayerPrefs.GetInt("DealsSelection");
		if(CoinDoublerUnlocked != 1)
			CoinDoublerUnlocked = PlayerPrefs.GetInt("CoinDoublerUnlocked");

		// A missing or placeholder GUID is replaced with a new one. It is only written out if
		// SaveData runs later.
		UserGUID = PlayerPrefs.GetString("userguid", "TEST_GUID");
		if(string.IsNullOrEmpty(UserGUID) || UserGUID == "TEST_GUID")
		{
			UserGUID = System.Guid.NewGuid().ToString();
		}

		TotalPlays = PlayerPrefs.GetInt("TotalPlays");

		// Deal rotation uses the same whole-second arithmetic as the lives refill. With
		// DealRotationHours at 8 the period is 28800 seconds, so 70000 elapsed seconds adds 2 to
		// NumberOfDealSkips. The comparison is strict, so exactly one full period adds nothing.
		// DealDay itself is not moved here, and NumberOfDealSkips is added to rather than reset: the deals screen
		// (DealsUIController) moves the selection on, clears the skips and restarts the period.
		long DealSecondsMax = DealRotationHours * 60 * 60;
		DateTime d1now = System.DateTime.Now;
		long DealSecondsDiff = d1now.Ticks - DealDay.Ticks;
		DealSecondsDiff = DealSecondsDiff / 10000000;
		while( DealSecondsDiff > DealSecondsMax )
		{
			DealSecondsDiff -= DealSecondsMax;
			NumberOfDealSkips++;
		}

		// Add Live to PLayer
		long FreeLivesSeconds = FreeLivesMinutes * 60;
		DateTime d2now = System.DateTime.Now;
		long SecondsDiff = d2now.Ticks - today.Ticks;
		SecondsDiff = SecondsDiff / 10000000;
		int startLives = Lives;
		while( SecondsDiff > FreeLivesSeconds )
		{
			SecondsDiff -= FreeLivesSeconds;
			Lives += 1;
		}
		//save the RestingTime...
		if(Lives < MaxLives)
		{
			today = System.DateTime.Now.AddSeconds(-1 * SecondsDiff);
			lastLoginString = today.ToString("G");
		}
		else
		{
			Lives = MaxLives;
		}

		// Save the Data if changes were made.
		if(Lives > startLives)
		{
			SaveData();
		}

	}

	/// <summary>
	/// Clamps negative lives to 0 and then writes every persisted field, ending with
	/// PlayerPrefs.Save so the values reach disk. Keys here must match the ones LoadData and
	/// SetData read.
	/// </summary>
	public void SaveData()
	{
		if(Lives < 0)
			Lives = 0;
		Debug.Log("Saving Data: " + Lives);
		PlayerPrefs.SetInt("lives", Lives);
		PlayerPrefs.SetString("lastLoginString", lastLoginString);
		PlayerPrefs.SetString("lastDealString", lastDealString);
		PlayerPrefs.SetInt("soundsOn", soundsOn == true ? 1 : 0);
		PlayerPrefs.SetInt("musicOn", musicOn == true ? 1 : 0);
		PlayerPrefs.SetInt("highScore", highScore);
		PlayerPrefs.SetInt("gameUnlocked", gameUnlocked);
		PlayerPrefs.SetInt("CoinDoublerUnlocked", CoinDoublerUnlocked);
		PlayerPrefs.SetString("userguid", UserGUID);
		PlayerPrefs.SetInt("TotalPlays", TotalPlays);
		PlayerPrefs.SetInt("DealsVersion", DealsVersion);
		PlayerPrefs.SetInt("dataVersionNumber", dataVersionNumber);
		PlayerPrefs.SetInt("DealsSelection", DealsSelection);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// For example, datafilebaseurl + "release/" + "1110006.txt" with the default values. With
	/// DEBUG set, the folder part is "debug/".
	/// </summary>
	public string GetDataURL()
	{
		string DataUrl = datafilebaseurl;
		DataUrl += SERVERFOLDER;
		DataUrl = DataUrl + datafilename;
		return DataUrl;
	}

	/// <summary>
	/// Puts the file straight after the base URL, with no server folder. The folder only decides
	/// between the test file and the normal admin file.
	/// </summary>
	public string GetAdminURL()
	{
		string AdminURL = datafilebaseurl;
		if(SERVERFOLDER == "debug/")
		{
			AdminURL += admintestfilename;
		}
		else
		{
			AdminURL += adminfilename;
		}
		return AdminURL;
	}

	/// <summary>
	/// Builds the deals list URL from datafilebaseurl. The deal images come from DealsBaseURL
	/// instead, in SaveDealsImageToFile.
	/// </summary>
	public string GetDealsURL()
	{
		string DealsURL = datafilebaseurl;
		DealsURL += DealsFileName;
		return DealsURL;
	}

	/// <summary>
	/// Seconds until the next free life, counted from today. For example, 600 - 250 gives 350. It
	/// returns 0 once a full period has passed and does not check MaxLives.
	/// </summary>
	public int getSecondsLeft()
	{
		int rtn = 0;
		
		long FreeLivesSeconds = FreeLivesMinutes * 60;
		DateTime d2now = System.DateTime.Now;
		long SecondsDiff = d2now.Ticks - today.Ticks;
		SecondsDiff = SecondsDiff / 10000000;

		if(SecondsDiff < FreeLivesSeconds)
		{
			rtn = (int)(FreeLivesSeconds - SecondsDiff);
		}
		return rtn;

	}

	/// <summary>
	/// Seconds left in the current deal period, counted from DealDay. For example, 28800 - 10000
	/// gives 18800, and it returns 0 once the period is over.
	/// </summary>
	public int getDealSecondsLeft()
	{
		int rtn = 0;
		long DealSecondsMax = DealRotationHours * 60 * 60;
		DateTime d1now = System.DateTime.Now;
		long DealSecondsDiff = d1now.Ticks - DealDay.Ticks;
		DealSecondsDiff = DealSecondsDiff / 10000000;

		if(DealSecondsDiff < DealSecondsMax)
		{
			rtn = (int)(DealSecondsMax - DealSecondsDiff);
		}

		return rtn;
	}

	/// <summary>
	/// Turns seconds into TimeSpan ticks at 10,000,000 per second. The long casts stop the product
	/// from overflowing an int, since 350 seconds is already 3.5 billion ticks. For example, 350 is
	/// formatted as "00:05:50".
	/// </summary>
	public string GetTimeLeftString(int secsLeft)
	{
		string timeString;
		TimeSpan elapsedTime = new TimeSpan((long)secsLeft * (long)10000000);
		timeString = elapsedTime.ToString();
			
		int startTicks = timeString.IndexOf('.');
		if(startTicks > 0)
		{
			timeString = timeString.Substring(0, startTicks);
		}
		return timeString;

	}

	/// <summary>
	/// Maps each PowerUpID to its powerups key, falling back to "GlidingWok" for any other value.
	/// It parses that entry's amount at index as a float. A missing key, an index out of range or
	/// text that is not a number throws.
	/// </summary>
	public float GetDurations(PowerUpID pid, int index)
	{
		List<PowerUpProduct> tempList;
		switch(pid)
		{
		case PowerUpID.GlidingWok:
			tempList = powerups["GlidingWok"];
			break;
		case PowerUpID.TimeAcceleration:
			tempList = powerups["Acceleration"];
			break;
		case PowerUpID.TimeDeceleration:
			tempList = powerups["Deceleration"];
			break;
		case PowerUpID.Invincibility:
			tempList = powerups["Invincibility"];
			break;
		case PowerUpID.EnemiesFreezer:
			tempList = powerups["Freezer"];
			break;
		default:
			tempList = powerups["GlidingWok"];
			break;
		}
		return float.Parse (tempList [index].amount);
	}

	/// <summary>
	/// The offset skips slot 0, which GetPermamentSku uses for the unlock SKU. For example, coin
	/// index 0 reads AmazonSkus[1].
	/// </summary>
	public string GetCoinSku(int index)
	{
		int thisIndex = index+1;
		return AmazonSkus[thisIndex];
	}

	/// <summary>
	/// "Unlock" gives slot 0 and "PermanentCoinsDoubler" gives slot 6. Any other id also gives slot
	/// 0.
	/// </summary>
	public string GetPermamentSku(string id)
	{
		if (id == "Unlock") 
		{
			return AmazonSkus[0];
		}
		if(id == "PermanentCoinsDoubler")
		{
			return AmazonSkus[6];
		}
		return AmazonSkus[0];
	}

	/// <summary>
	/// An unknown id returns 0 instead of throwing. For a known id, index must be in range and the
	/// price must parse as an int.
	/// </summary>
	public int GetCoinsCostForPowerup(string id, int index)
	{
		List<PowerUpProduct> productList;
		
		if(powerups.TryGetValue(id, out productList))
		{
			return int.Parse(productList[index].price);
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// SetDefaultVars adds the default banners to this list. Each Banners entry loads its own
	/// image.
	/// </summary>
	public List<Banners> BannerList = new List<Banners>();

	[System.NonSerialized]
	public List<SkinsProduct> skins;

	[System.NonSerialized]
	public Dictionary<string, PurchaseProduct> products;

	[System.NonSerialized]
	public List<Dictionary<string,string>> coins2x;

	/// <summary>
	/// Keyed by power-up name, with one product per level. GetDurations and GetCoinsCostForPowerup
	/// index into these lists, and nothing in this class assigns them.
	/// </summary>
	[System.NonSerialized]
	public Dictionary<string, List<PowerUpProduct>> powerups;

	[System.NonSerialized]
	public int DealsSelection;
	[System.NonSerialized]
	public List<DealsProduct> deals;

	[System.NonSerialized]
    public List<int> continues;

	/// <summary>
	/// Indexed by slot: 0 is the unlock, 1 and up are the coin packs as offset by GetCoinSku, and 6
	/// is the coin doubler.
	/// </summary>
	[System.NonSerialized]
	public List<string> AmazonSkus;
	[System.NonSerialized]
	public Dictionary<string, string> AmazonProductList;
	[System.NonSerialized]
	public List<string> DealSkus;

	[System.NonSerialized]
	public string sku1 = "com.ixvanix.wokrabbitgoogleunlockgame2";
	[System.NonSerialized]
	public string sku2 = "com.ixvanix.wokrabbitgoogleunlockgame";
	[System.NonSerialized]
	public string sku3 = "com.ixvanix.wokrabbitgoogleunlockgame3";
	[System.NonSerialized]
	public string sku4 = "com.ixvanix.wokrabbitgoogleunlockgame4";
	[System.NonSerialized]
	public string sku5 = "com.ixvanix.wokrabbitgoogleunlockgame5";
	[System.NonSerialized]
	public string sku6 = "com.ixvanix.wokrabbitgoogleunlockgame6";
	[System.NonSerialized]
	public string skuCoin2x = "com.ixvanix.wokrabbitgooglecoins2x";
	[System.NonSerialized]
	public string skuDeal1Unlock = "com.ixvanix.wokrabbitgoogledeal01unlock";
	[System.NonSerialized]
	public string skuDeal2Coins2x = "com.ixvanix.wokrabbitgoogledeal02coinsdoubler";
	[System.NonSerialized]
	public string skuDeal3Coins = "com.ixvanix.wokrabbitgoogledeal02";
	[System.NonSerialized]
	public string skuDeal2Coins = "com.ixvanix.wokrabbitgoogledeal01";
	[System.NonSerialized]
	public string skuDealRacer = "com.ixvanix.wokrabbitgoogledeal04racer";
	[System.NonSerialized]
	public string skuDealNinja = "com.ixvanix.wokrabbitgoogledeal05ninja";
	[System.NonSerialized]
	public string skuDealSuper = "com.ixvanix.wokrabbitgoogledeal06super";
	[System.NonSerialized]
	public string skuDealEaster = "com.ixvanix.wokrabbitgoogledeal08easter";
	[System.NonSerialized]
	public string skuDeal09 = "com.ixvanix.wokrabbitgoogledeal09";
	[System.NonSerialized]
	public string skuDeal10 = "com.ixvanix.wokrabbitgoogledeal10";
	[System.NonSerialized]
	public string skuDeal11 = "com.ixvanix.wokrabbitgoogledeal11";
	[System.NonSerialized]
	public string skuDeal12 = "com.ixvanix.wokrabbitgoogledeal12";
	[System.NonSerialized]
	public string skuDeal13 = "com.ixvanix.wokrabbitgoogledeal13";
	[System.NonSerialized]
	public string skuDeal14 = "com.ixvanix.wokrabbitgoogledeal14";
	[System.NonSerialized]
	public string skuDeal15 = "com.ixvanix.wokrabbitgoogledeal15";
	[System.NonSerialized]
	public string skuDeal16 = "com.ixvanix.wokrabbitgoogledeal16";
	[System.NonSerialized]
	public string skuDeal17 = "com.ixvanix.wokrabbitgoogledeal17";
	[System.NonSerialized]
	public string skuDeal18 = "com.ixvanix.wokrabbitgoogledeal18";
	[System.NonSerialized]
	public string skupromo01 = "com.ixvanix.wokrabbitgooglepromo01";
	[System.NonSerialized]
	public string skupromo02 = "com.ixvanix.wokrabbitgooglepromo02";
	[System.NonSerialized]
	public string skupromo03 = "com.ixvanix.wokrabbitgooglepromo03";
	[System.NonSerialized]
	public string skupromo04 = "com.ixvanix.wokrabbitgooglepromo04";
	[System.NonSerialized]
	public string skucoins01 = "com.ixvanix.wokrabbitgooglecoins01";
	[System.NonSerialized]
	public string skucoins02 = "com.ixvanix.wokrabbitgooglecoins02";
	[System.NonSerialized]
	public string skucoins03 = "com.ixvanix.wokrabbitgooglecoins03";
	[System.NonSerialized]
	public string skucoins05 = "com.ixvanix.wokrabbitgooglecoins05";
	[System.NonSerialized]
	public string skucoins06 = "com.ixvanix.wokrabbitgooglecoins06";

	[System.NonSerialized]
	public string gameURL = "https://www.amazon.com/gp/mas/dl/android?p=com.ixvanix.wokrabbitamzfiretv";

	[System.NonSerialized]
	public string PromoDataURLBase = "http://gamedata.example/android/datafiles/googleplay/wokrabbit/";

	[System.NonSerialized]
	public int ServerPromoVersion = 1;

	int[] ads = new int[10];

	byte[] arr = new byte[100];

	[System.NonSerialized]
	public bool ResetAchievements;

	public event System.Action<GameObject,Vector3> OnAchScroll;
	/// <summary>
	/// Raises OnAchScroll for any subscribers. With none, the null check makes it do nothing.
	/// </summary>
	public void OnAchScrollTrigger(GameObject target, Vector3 localPosition)
	{
		if(OnAchScroll != null)
			OnAchScroll(target, localPosition);
	}

	public event System.Action<GameObject,Vector3> OnStoreScroll;
	/// <summary>
	/// Same pattern as OnAchScrollTrigger, for the store scroll event.
	/// </summary>
	public void OnStoreScrollTrigger(GameObject target, Vector3 localPosition)
	{
		if(OnStoreScroll != null)
			OnStoreScroll(target, localPosition);
	}

	public Text DebugTextTimerServer;
	public Text DebugTextTimerAmazon;
	public Text DebugTextTimerTotal;

	/// <summary>
	/// These setters write to Text fields assigned in the inspector. An unassigned field throws a
	/// NullReferenceException here.
	/// </summary>
	public void SetDebugText(string debugText)
	{
		DebugText.text = debugText;
	}

	public void SetDebugTimerServerText(string debugText)
	{
		DebugTextTimerServer.text = debugText;
	}

	public void SetDebugTimerAmazonText(string debugText)
	{
		DebugTextTimerAmazon.text = debugText;
	}

	public void SetDebugTimerTotalText(string debugText)
	{
		DebugTextTimerTotal.text = debugText;
	}
}
