/*
 * Scatters this object's child fragments on start, according to state. In destroying mode each
 * child becomes a dynamic body flung at a random speed and angle, then despawns after about
 * despawnTime. In forming mode each child is placed at a random point on a ring around the object.
 * Update destroys the launcher once its children are gone, and ResetFragments gathers them back as
 * kinematic bodies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class FragmentLauncher : MonoBehaviour
{
    public SynthesisState state;
    public enum SynthesisState
    {
        forming,
        destroying
    }
    [Header("Forming")]
    public float spawnRadius;
    [Header("Destroying")]
    public float xDirectionMax;
    public float xDirectionMin;
    public float yDirectionMax;
    public float yDirectionMin;
    public float speedMax;
    public float speedMin;
    public float gravityScale;
    public float despawnTime;

    private Rigidbody2D rb;
    private Vector2 startingPos;

    private void Start()
    {
        // Kept so ResetFragments can gather the fragments back at this point.
        startingPos = transform.position;
        OnFragmentLaunch();
    }

    private void Update()
    {
        if (transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }

    public void OnReconstruction()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Rigidbody2D tempFrag = transform.GetChild(i).GetComponent<Rigidbody2D>();
            float ringAngle = Random.Range(0.0f, 2 * Mathf.PI);
            // Distance is lerped from 0.5 to spawnRadius: with spawnRadius 3 and a draw of 0.5, a
            // fragment lands 1.75 units out.
            tempFrag.transform.position = (Vector2)transform.position + Mathf.Lerp(0.5f, spawnRadius, Random.Range(0f, 1f)) * new Vector2(Mathf.Cos(ringAngle), Mathf.Sin(ringAngle));
        }
    }

    public void OnFragmentLaunch()
    {
        if(state == SynthesisState.destroying)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Rigidbody2D tempFrag = transform.GetChild(i).GetComponent<Rigidbody2D>();
                tempFrag.bodyType = RigidbodyType2D.Dynamic;
                // The direction is normalised, so the x and y ranges set only the angle and the
                // speed lerp sets the magnitude.
                tempFrag.velocity = new Vector2(Mathf.Lerp(xDirectionMin, xDirectionMax, Random.value), Mathf.Lerp(yDirectionMin, yDirectionMax, Random.value)).normalized * Mathf.Lerp(speedMax, speedMin, Random.value);
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                StartCoroutine(Despawn(transform.GetChild(i)));
            }
        }
        else if(state == SynthesisState.forming)
        {
            OnReconstruction();
        }
    }

    IEnumerator Despawn(Transform fragment)
    {
        // The delay varies by up to 10% either way: a despawnTime of 2 gives 1.8 to 2.2 seconds,
        // so fragments vanish staggered.
        yield return new WaitForSeconds(Random.Range(despawnTime * 0.9f, despawnTime * 1.1f));
        if (fragment != null)
        {
            fragment.GetComponent<Animator>().SetTrigger("despawn");
            yield return new WaitForSeconds(1);
            // Checked again because the fragment may be destroyed during the one-second animation
            // wait.
            if (fragment != null)
            {
                Destroy(fragment.gameObject);
            }
        }
    }

    public void ResetFragments()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Rigidbody2D tempFrag = transform.GetChild(i).GetComponent<Rigidbody2D>();
            tempFrag.bodyType = RigidbodyType2D.Kinematic;
            tempFrag.velocity = Vector2.zero;
            tempFrag.angularVelocity = 0;
            tempFrag.gravityScale = gravityScale;
            tempFrag.transform.SetPositionAndRotation(startingPos, Quaternion.identity);
        }
    }
}
