/*
 * Splash screen: logs a screen view, waits mPlaySceneInSeconds (6 by default), then loads the
 * scene at build index mNextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartNextScene : MonoBehaviour
{
    public int mNextScene = 1;
    public float mPlaySceneInSeconds = 6;

    void Start()
    {
        ConsoliAds.Instance.LogScreen("Splash Screen");
        StartCoroutine(PlayScene());
    }
    IEnumerator PlayScene()
    {
        yield return new WaitForSeconds(mPlaySceneInSeconds);
        SceneManager.LoadScene(mNextScene);
    }

}
