using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Assertions;

/// <summary>
/// Loads scenes in the project.
/// </summary>
public class SceneLoader : MonoSingleton<SceneLoader>
{
    public event Action OnLoadStart;
    /// <summary>
    /// Progress is rescaled to 0..1 of the loading phase.
    /// </summary>
    public event Action<float> OnLoadProgress;
    public event Action<bool> OnLoadComplete;
    public event Action OnSceneActivated;

    private string sceneName;
    private AsyncOperation asyncOperation;

    public string SceneName
    {
        get
        {
            return sceneName;
        }
    }

    /// <summary>
    /// Loads a scene asynchronously.
    /// </summary>
    /// <param name="sceneName">The name of the scene.</param>
    /// <param name="autoActivate">If the scene should be automatically activated when loaded.</param>
    public void LoadSceneAsync(string sceneName, bool autoActivate)
    {
        StartCoroutine(_LoadSceneAsync(sceneName, autoActivate));
    }

    private IEnumerator _LoadSceneAsync(string sceneName, bool autoActivate)
    {
        this.sceneName = sceneName;
        if (OnLoadStart != null)
        {
            OnLoadStart();
        }
        // The handler removes itself after the first scene load it sees.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        asyncOperation.allowSceneActivation = autoActivate;
        // While activation is held back, Unity stops progress at 0.9, so 0.9 means loaded.
        // Dividing by 0.9 rescales it, e.g. 0.45 is reported as 0.5.
        while(asyncOperation.progress < 0.9f)
        {
            if(OnLoadProgress != null)
            {
                OnLoadProgress(asyncOperation.progress / 0.9f);
            }
            yield return null;
        }
        if(OnLoadComplete != null)
        {
            // The argument tells listeners whether activation follows on its own or ActivateScene
            // must be called.
            OnLoadComplete(autoActivate);
        }
    }

    void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        Debug.LogFormat("LOADED SCENE: {0}", arg0.name);
        // OnSceneActivated fires only for the requested scene, but the handler detaches on the
        // first load either way.
        if (arg0.name == sceneName && OnSceneActivated != null)
        {
            OnSceneActivated();
        }
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        sceneName = null;
    }

    /// <summary>
    /// Activates a scene that was loaded. Only applies when the autoActivate param was set to false when calling SceneLoader.LoadSceneAsync.
    /// </summary>
    public void ActivateScene()
    {
        // Only meaningful after LoadSceneAsync has started an operation.
        asyncOperation.allowSceneActivation = true;
    }


}
