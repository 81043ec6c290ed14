/*
 * Plays background music and chooses the track from the selected skin; the track index is the
 * skin's position in storeModel.storeSkinModels. While the Game scene is loaded, it listens to the
 * power-ups model. Time acceleration or deceleration then eases the music pitch toward the
 * gameplay time scale, and the pitch returns to 1 when they stop.
 */
using UnityEngine;
using AdvancedInspector;
using UnityEngine.SceneManagement;

[AdvancedInspector(true)]
[RequireComponent(typeof(BackgroundMusic))]
public class BackgroundMusicController : MonoBehaviour
{
	#region Fields
	BackgroundMusic backgroundMusic;
	AppModel appModel;

	GameController gameModel;
	#endregion

	#region Lifecycle
	private void Awake()
	{
		backgroundMusic = GetComponent<BackgroundMusic>();

		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
		SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;

		appModel = MonoSingleton<AppModel>.Get();

		appModel.storeModel.OnSelectSkin += StoreModel_OnSelectSkin;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
		SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;

		appModel.storeModel.OnSelectSkin -= StoreModel_OnSelectSkin;

		GameModel = null;
	}

	private void Start()
	{
		backgroundMusic.Play();	
	}

	#endregion

	private void StoreModel_OnSelectSkin(StoreSkinModel s)
	{
		PlaySkinMusic(s);
	}

	public void PlaySkinMusic(StoreSkinModel s)
	{
		// Skins are matched by reference and the first match wins; a skin not in the list leaves
		// the current track playing.
		for (int i = 0; i < appModel.storeModel.storeSkinModels.Count; i++)
		{
			if (s == appModel.storeModel.storeSkinModels[i])
			{

				backgroundMusic.PickMusic(i);
				backgroundMusic.Play();

				break;
			}
		}
	}

	private void SceneManager_sceneUnloaded(Scene arg0)
	{
		if (arg0.name == "Game")
		{
			GameModel = null;
		}
	}

	private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if (arg0.name == "Game")
		{
			GameModel = MonoSingleton<GameController>.Get();
			// Each load of the Game scene picks and restarts the selected skin's track.
			PlaySkinMusic(MonoSingleton<AppModel>.Get().storeModel.SelectedSkinModel);
		}
	}

	#region Properties
	[Inspect]
	public GameController GameModel
	{
		get { return gameModel; }
		set
		{
			// An equal value does nothing; otherwise the old controller is detached before the new
			// one is attached.
			if (value != gameModel)
			{
				if (gameModel != null)
				{
					DetachGameModel(gameModel);
				}

				gameModel = value;

				if (gameModel != null)
				{
					AttachGameModel(gameModel);
				}
			}
		}
	}
	#endregion

	#region Methods
	void AttachGameModel(GameController gameModel)
	{
		gameModel.powerUpsModel.OnStateStart += PowerUpsModel_OnStateStart;
		gameModel.powerUpsModel.OnStateStop += PowerUpsModel_OnStateStop;
	}

	void DetachGameModel(GameController gameModel)
	{
		gameModel.powerUpsModel.OnStateStart -= PowerUpsModel_OnStateStart;
		gameModel.powerUpsModel.OnStateStop -= PowerUpsModel_OnStateStop;
	}

	private void PowerUpsModel_OnStateStart(PowerUpID id, object[] args)
	{
		switch (id)
		{
			case PowerUpID.TimeAcceleration:
				// Pitch follows the current gameplay time scale, so the music speeds up or slows
				// down with play; both cases do the same thing.
				backgroundMusic.AnimatePitch(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.5f);
				break;
			case PowerUpID.TimeDeceleration:
				backgroundMusic.AnimatePitch(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.5f);
				break;
		}
	}

	private void PowerUpsModel_OnStateStop(PowerUpID id)
	{
		switch (id)
		{
			case PowerUpID.TimeAcceleration:
			case PowerUpID.TimeDeceleration:
				// Stopping either power-up eases pitch back to the normal value 1.
				backgroundMusic.AnimatePitch(1, 0.5f);
				break;
		}
	}
	#endregion
}
