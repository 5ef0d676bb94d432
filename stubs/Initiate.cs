// Stand-in for the Initiate scene-fader script, not that script: nothing is drawn, and the scene is
// loaded once the fade time is over.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Sprite image, float multiplier)
    {
        new GameObject("Fader").AddComponent<Fader>().StartCoroutine(Fader.LoadAfter(scene, multiplier));
    }

    private class Fader : MonoBehaviour
    {
        internal static IEnumerator LoadAfter(string scene, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            SceneManager.LoadScene(scene);
        }
    }
}
