/*
 * Holds helper methods: one gives a point on a box collider's bounds, one rounds to decimal
 * places, and one finds the build index of the first loaded scene that isn't the statistics scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UsefulMethods
{
    public Vector2 GetCorner(BoxCollider2D boxCollider2D, float horizontal, float vertical)
    {
        //These lines get the 4 corners of the collider
        // Values of -1 or 1 pick an edge on that axis and 0 picks the centre, e.g. (1, -1) gives
        // bottom-right.
        return new Vector2(boxCollider2D.bounds.center.x + horizontal * boxCollider2D.bounds.extents.x, boxCollider2D.bounds.center.y + vertical * boxCollider2D.bounds.extents.y);
    }

    public float RoundToPlace(float value, int roundToPlace)
    {
        // e.g. 3.14159 to 2 places: 314.159 rounds to 314, which gives 3.14.
        return Mathf.Round(value * Mathf.Pow(10, roundToPlace)) / Mathf.Pow(10, roundToPlace);
    }

    public int GetActiveSceneBuildIndexNotStatistics()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name != "Statistics Manager Scene")
            {
                return SceneManager.GetSceneAt(i).buildIndex;
            }
        }

        // Returned when every loaded scene is the statistics scene.
        return 0;
    }
}
