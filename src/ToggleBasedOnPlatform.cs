/*
 * Shows or hides this object's first child according to the running platform, the saved mobile
 * setting and whether a level scene is active. Start applies the rule once; Update applies it
 * again only when the active non-statistics scene or settingMobile changes from what it saw last
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToggleBasedOnPlatform : MonoBehaviour
{
    public List<RuntimePlatform> platforms;
    public bool enableOnPlatform;
    public bool enableInLevelsOnly = true;

    public bool factorInMobile = true;

    

    /// <summary>
    /// Both cached values are refreshed every frame after the comparison, so each change triggers
    /// UpdateVisibility only once.
    /// </summary>
    private Scene lastScene;

    private int lastPrefValue;
    // Start is called before the first frame update
    void Start()
    {
        lastScene = MusicManager.GetActiveSceneNotStatistics();
        lastPrefValue = PlayerPrefs.GetInt("settingMobile");
        UpdateVisibility();
    }

    // Update is called once per frame
    void Update()
    {
        
        
        if (lastScene != MusicManager.GetActiveSceneNotStatistics() || lastPrefValue != PlayerPrefs.GetInt("settingMobile")) {

            UpdateVisibility();
        }

        lastScene = MusicManager.GetActiveSceneNotStatistics();
        lastPrefValue = PlayerPrefs.GetInt("settingMobile");
    
        
    }
    /// <summary>
    /// The child starts at !enableOnPlatform; only a matching platform can flip it to
    /// enableOnPlatform.
    /// </summary>
    private void UpdateVisibility() {
        transform.GetChild(0).gameObject.SetActive(!enableOnPlatform);

        foreach(RuntimePlatform platform in platforms) {
            if (Application.platform == platform) {
                if (factorInMobile) {
                    if (PlayerPrefs.GetInt("settingMobile") == 1) {
                    
                

                        // A name that starts with "Level", such as "Level 2.1", passes; with
                        // enableInLevelsOnly set, a menu scene keeps the child at
                        // !enableOnPlatform even on mobile.
                        if (!MusicManager.GetActiveSceneNotStatistics().name.StartsWith("Level")
                        && enableInLevelsOnly) {
                            transform.GetChild(0).gameObject.SetActive(!enableOnPlatform);

                        } else {
                            transform.GetChild(0).gameObject.SetActive(enableOnPlatform);
                        }
                    
                        
                
                    } else {
                        transform.GetChild(0).gameObject.SetActive(!enableOnPlatform);
                    }
                } else {

                    // With factorInMobile off, a platform match alone is enough to apply
                    // enableOnPlatform.
                    transform.GetChild(0).gameObject.SetActive(enableOnPlatform);
                    
                }
            }
        }
    }
}
