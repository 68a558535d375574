/*
 * Loads "Statistics Manager Scene" additively the first time any scene with this component wakes,
 * and uses a static flag so later scene loads in the same run skip it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StatisticsManagerSceneLoader : MonoBehaviour
{
    public static bool statisticsManagerSceneLoaded = false;

    void Awake()
    {
        if (!statisticsManagerSceneLoaded)
        {
            statisticsManagerSceneLoaded = true;
            SceneManager.LoadScene("Statistics Manager Scene",LoadSceneMode.Additive);
        }
        
    }
}
