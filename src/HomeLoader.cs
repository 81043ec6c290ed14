/*
 * Starts loading the Home scene in the background but holds back its activation. It shows and
 * selects the Go button after 4.2 seconds. The switch to Home happens when StartScene is called,
 * either from the button or automatically after 12.5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HomeLoader : MonoBehaviour
{
    AsyncOperation HomeSceneLoader;
    public GameObject GoButton;
    public Button GoButtonSelector;

    void Start()
    {
        GoButton.SetActive(false);
        StartCoroutine(LoadHomeScene());
        StartCoroutine(ShowGoButton(4.2f));
        StartCoroutine(GoNext(12.5f));
    }

    IEnumerator LoadHomeScene()
    {
        HomeSceneLoader = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Home");
        // While this flag is false the loaded scene cannot replace the current one; StartScene
        // sets it to true.
        HomeSceneLoader.allowSceneActivation = false;

        yield return HomeSceneLoader;
    }

    public void StartScene()
    {
        if(HomeSceneLoader != null)
        {
            HomeSceneLoader.allowSceneActivation = true;
            // Hiding the button stops a second press while activation finishes.
            GoButton.SetActive(false);
        }            
    }

    IEnumerator ShowGoButton(float delay)
    {
        yield return new WaitForSeconds(delay);

        this.GoButton.SetActive(true);
        GoButtonSelector.Select();
    }

    IEnumerator GoNext(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        StartScene();
    }
}
