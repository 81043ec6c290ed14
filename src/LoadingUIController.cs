/*
 * Shows a loading UI while a scene loads and hides it once the new scene is activated. It
 * subscribes to the app-wide scene loader's events in Awake and unsubscribes in OnDestroy. Start
 * deactivates the object, so it sits hidden until a load begins.
 */
using System;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;
[AdvancedInspector(true)]
[RequireComponent(typeof(HiddenUI))]
public class LoadingUIController : MonoSingleton<LoadingUIController> {


	public Text loadingText;
	// Private Attributes.
	IHiddenObject hiddenUI;
	SceneLoader sceneLoader;

	protected override void Awake() {
		base.Awake();
		hiddenUI = GetComponent<IHiddenObject>();
		// Throws in Awake, so a missing text reference shows up at startup rather than on the
		// first load.
		if (loadingText == null) {
			throw new Exception(
				"No loadingText was assigned."
			);
		}
		sceneLoader = AppModel.Get().sceneLoader;
		sceneLoader.OnLoadStart += SceneLoader_OnLoadStart;
		sceneLoader.OnLoadComplete += SceneLoader_OnLoadComplete;
		sceneLoader.OnSceneActivated += SceneLoader_OnSceneActivated;
	}

	void Start() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the destroy event. Unsubscribes on destroy.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		// Uses the loader cached in Awake, so destroyed controllers stop receiving loader
		// callbacks.
		sceneLoader.OnLoadStart -= SceneLoader_OnLoadStart;
		sceneLoader.OnLoadComplete -= SceneLoader_OnLoadComplete;
		sceneLoader.OnSceneActivated -= SceneLoader_OnSceneActivated;
	}


	void SceneLoader_OnLoadStart() {
		hiddenUI.Show();
		loadingText.gameObject.SetActive(true);
	}

	void SceneLoader_OnLoadComplete(bool autoActivate) {
	}

	void SceneLoader_OnSceneActivated() {
		Debug.LogFormat("ON_SCENE_ACTIVATED: {0}, LoadingUIController: {1}", MonoSingleton<SceneLoader>.Get().SceneName, GetInstanceID());
		hiddenUI.Hide();
	}

}
