/*
 * Fills a text label with the selected indexes of two TextMesh Pro dropdowns when a button is
 * clicked, or shows an error message instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class DropdownSample : MonoBehaviour
{


    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;


    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; it reports a value below zero while nothing is
        // chosen, and the other dropdown's value is shown as it is.
        if (dropdownWithPlaceholder.value >  -1)
        {
            text.text = "Selected values:\n" + 
                        dropdownWithoutPlaceholder.value + 
                        " - " + 
                        dropdownWithPlaceholder.value;
        }
        else
        {
            text.text = "Error: Please make a selection";
        }
    }
}
