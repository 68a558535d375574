/*
 * Once, at Start, enables this object's Light2D or Volume only when the int pref equals 1. Other
 * prefType values change nothing, and later pref changes have no effect here.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Rendering;

public class EnableBasedOnSetting : MonoBehaviour
{
    public string pref;
    public ComponentType componentType;
    public PrefType prefType = PrefType.intPref;

    void Start()
    {
        if(prefType == PrefType.intPref)
        {
            if(componentType == ComponentType.light2D)
            {
                // A missing key reads as 0, which leaves the component disabled.
                GetComponent<Light2D>().enabled = PlayerPrefs.GetInt(pref) == 1;
            }
            if(componentType == ComponentType.volume)
            {
                GetComponent<Volume>().enabled = PlayerPrefs.GetInt(pref) == 1;
            }
        }
    }

    public enum ComponentType {light2D, volume};
    public enum PrefType {floatPref, intPref, stringPref};
}
