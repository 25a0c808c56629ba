/*
 * On start, loads the scene named MainScene asynchronously in a coroutine and logs once the load
 * operation reports completion.
 */
using UnityEngine;
using System.Collections;

public class cLoadingScreen : MonoBehaviour
{
    private void Start()
    {
        Debug.Log("Start Loading Main Scene");
        StartCoroutine(LoadMainScene());

    }

    IEnumerator LoadMainScene ()
    {
        AsyncOperation async = Application.LoadLevelAsync("MainScene");
        yield return  async;
        Debug.Log("Loading MainScene complete");
    }
}
