/*
 * Keeps a sine wave mapped into 0..1 current from game time, with pulseSpeed scaling its
 * frequency, and stores min and max as a range and an offset.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{

    public float pulseSpeed;
    public float max;
    public float min;
    private float weightRange;
    private float weightOffset;

    private float rawSine;

    // Start is called before the first frame update
    void Start()
    {
        weightRange = max - min;
        weightOffset = min;
        rawSine = (Mathf.Sin(Time.time) / 2 + 0.5f) / pulseSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        rawSine = Mathf.Sin(Time.time * pulseSpeed) / 2 + 0.5f;
    }
}
