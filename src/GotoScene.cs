/*
 * Loads the Main scene additively behind a loading screen that stays up for at least three
 * seconds. It then logs the load time minus those three seconds and unloads the Loading scene.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GotoScene : MonoBehaviour {
    [SerializeField] private Text _version;

    Stopwatch watch;
    AsyncOperation asyncLoad;

    const float minimumTime = 3;

    private void Awake() {
        _version.text = Application.version;
    }

    IEnumerator Start() {
        yield return null;
        watch = Stopwatch.StartNew();

        var endTime = Time.time + minimumTime;

        var asyncOperation = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone) {
            // Unity holds progress at 0.9 while activation is blocked, so activation waits for
            // both a finished load and the three-second minimum. Example: a load ready at 1.2
            // seconds is activated just after 3 seconds.
            if (asyncOperation.progress >= 0.9f && Time.time > endTime) {
                asyncOperation.allowSceneActivation = true;
            }
            yield return null;
        }
        watch.Stop();
        AnalyticsManager.LoadTime(watch.Elapsed.TotalSeconds - minimumTime);
        UnityEngine.Debug.Log("Load time: " + (watch.Elapsed.TotalSeconds - minimumTime));
        SceneManager.UnloadSceneAsync("Loading");
    }
}
