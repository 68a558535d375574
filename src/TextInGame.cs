/*
 * Copies a text asset into the sibling TextMeshPro UI text, in edit mode as well.
 */
using UnityEngine;
using TMPro;

[ExecuteAlways]
public class TextInGame : MonoBehaviour
{
    public TextAsset textAsset;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<TextMeshProUGUI>().text = textAsset.text;
    }
}
