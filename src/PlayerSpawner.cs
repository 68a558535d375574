/*
 * On each left click, kills the player block under the cursor. If the click hits nothing, it
 * spawns a random spawnables prefab there as a child, with respawn disabled so that block is
 * destroyed when it dies.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerSpawner : MonoBehaviour
{
    public GameObject[] spawnables;
    public GameObject demoButton;
    public GameObject[] fragments;

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if(hit)
            {
                if(hit.collider.CompareTag("Player"))
                {
                    hit.collider.gameObject.GetComponent<PlayerMovement>().Die();
                }
            } else
            {
                // The integer Random.Range excludes its upper bound, so every index is valid for a
                // non-empty array.
                int playerChoice = Random.Range(0, spawnables.Length);
                GameObject spawned = Instantiate(spawnables[playerChoice], (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Quaternion.identity, transform);
                spawned.GetComponent<PlayerMovement>().enableRespawn = false;
                spawned.SetActive(true);
            }
        }
    }
}
