/*
 * Caches the app-wide AppModel in Awake and otherwise does nothing.
 */
using UnityEngine;

public class AppVarsController_InGame : MonoBehaviour {
    public GameController gameModel;

    AppModel appModel;


    void Awake () {
        appModel = AppModel.Get();
    }

    void OnDestroy () {
    }
}
