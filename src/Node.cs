/*
 * A plain data component with three public values and no behaviour of its own.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
    public int titleStateAt;
    public float zoomAt;
    public float speedTo;
}
