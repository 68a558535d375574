/*
 * Links a UI Toggle to an int pref. Start sets the toggle from the pref, ToggleToggle flips a
 * private flag and saves it as 1 or 0, and Update copies that flag onto the toggle every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
    public Type type;
    public string pref;

    private bool toggled;

    void Start()
    {
        if(type == Type.toggle)
        {
            if (PlayerPrefs.GetInt(pref) == 1)
            {
                GetComponent<Toggle>().isOn = true;
            }
            else
            {
                GetComponent<Toggle>().isOn = false;
            }
        }
    }

    void Update()
    {
        if(type == Type.toggle)
        {
            GetComponent<Toggle>().isOn = toggled;
        }
    }

    public void ToggleToggle()
    {
        toggled = !toggled;
        PlayerPrefs.SetInt(pref, toggled == true ? 1 : 0);
        print("Set PlayerPref " + pref + " to " + (toggled == true ? 1 : 0));
    }

    public enum Type {toggle};
}
