/*
 * Holds one inspector flag that PlayerMovement reads from its parent object.
 */
using UnityEngine;

public class OneDieAllDie : MonoBehaviour
{
    public bool oneDieAllDie;
}
