/*
 * Waits one second of unscaled real time after Awake, then loads the scene named "Game".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EmptyScene : MonoBehaviour {


    void Awake()
    {
        StartCoroutine(_LoadGame());
    }


    IEnumerator _LoadGame()
    {
        yield return new WaitForSecondsRealtime(1f);
        SceneManager.LoadScene("Game");
    }
}
