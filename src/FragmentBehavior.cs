/*
 * Destroys this fragment when its trigger touches an object tagged Hazard, but only after 0.25
 * seconds from Start, so earlier contacts are ignored. WaitForSeconds uses scaled time, so a
 * slower time scale lengthens that delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FragmentBehavior : MonoBehaviour
{
    private bool ableToBeDestroyed;
    
    // Start is called before the first frame update
    void Start()
    {
        ableToBeDestroyed = false;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.25f);
        ableToBeDestroyed = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Hazard") && ableToBeDestroyed)
        {
            Destroy(gameObject);
        }
    }
}
