/*
 * Each frame casts twelve short rays against the metal layers, three each up, right, left and down
 * from points on the box collider, and records which directions touch metal. Upward rays reach
 * ceilingDistanceCheck and the rest reach metalDistanceCheck. The ceiling, left-wall and
 * right-wall results are kept in public flags, together with whether each wall flag changed since
 * the previous check. isTouchingMetal is true when any of the twelve rays hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetalInteraction : MonoBehaviour
{
    [Header("Variables")]
    public float metalDistanceCheck;
    public float ceilingDistanceCheck;
    public LayerMask metal;
    [Header("Readout")]
    public bool isTouchingMetal;

    private UsefulMethods usefulMethods;
    private BoxCollider2D collide;
    public GameObject objectAttachedTo;
    public bool magnetizedToCeiling;
    public bool magnetizedToLeftWall;
    public bool magnetizedToRightWall;
    public bool leftLeftWallLastFrame;
    public bool leftRightWallLastFrame;

    List<RaycastHit2D> rays = new List<RaycastHit2D>();

    private void Start()
    {
        usefulMethods = new UsefulMethods();
        collide = GetComponent<BoxCollider2D>();
    }

    private void Update()
    {
        // Caches the result in the public readout field; each call also refreshes the ceiling and
        // wall flags.
        isTouchingMetal = IsTouchingMetal();
    }

    /// <summary>
    /// Reports the ceiling flag from the most recent IsTouchingMetal call, not a fresh cast.
    /// </summary>
    public bool MagnetizedToCeiling()
    {
        return magnetizedToCeiling;
    }

    public bool IsTouchingMetal()
    {
        Vector2 TR = usefulMethods.GetCorner(collide, 1, 1);
        Vector2 TCR = usefulMethods.GetCorner(collide, 0.9f, 1);
        Vector2 TC = usefulMethods.GetCorner(collide, 0, 1);
        Vector2 TCL = usefulMethods.GetCorner(collide, -0.9f, 1);
        Vector2 TL = usefulMethods.GetCorner(collide, -1, 1);
        Vector2 BL = usefulMethods.GetCorner(collide, -1, -1);
        Vector2 BC = usefulMethods.GetCorner(collide, 0, -1);
        Vector2 BR = usefulMethods.GetCorner(collide, 1, -1);

        Vector2 BLL = usefulMethods.GetCorner(collide, -1, 0);
        Vector2 BRR = usefulMethods.GetCorner(collide, 1, 0);

        // Upward rays use ceilingDistanceCheck while every other direction uses
        // metalDistanceCheck, so ceiling contact can be detected at a different range.
        RaycastHit2D ceilingLeftHit = Physics2D.Raycast(TCL, Vector2.up, ceilingDistanceCheck, metal);
        RaycastHit2D ceilingRightHit = Physics2D.Raycast(TCR, Vector2.up, ceilingDistanceCheck, metal);
        RaycastHit2D rightTopHit = Physics2D.Raycast(TR, Vector2.right, metalDistanceCheck, metal);
        RaycastHit2D rightMiddleHit = Physics2D.Raycast(BRR, Vector2.right, metalDistanceCheck, metal);
        RaycastHit2D rightBottomHit = Physics2D.Raycast(BR, Vector2.right, metalDistanceCheck, metal);
        RaycastHit2D floorLeftHit = Physics2D.Raycast(usefulMethods.GetCorner(collide, -0.5f, -1), Vector2.down, metalDistanceCheck, metal);
        RaycastHit2D floorRightHit = Physics2D.Raycast(usefulMethods.GetCorner(collide, 0.5f, -1), Vector2.down, metalDistanceCheck, metal);
        RaycastHit2D leftBottomHit = Physics2D.Raycast(BL, Vector2.left, metalDistanceCheck, metal);
        RaycastHit2D leftMiddleHit = Physics2D.Raycast(BLL, Vector2.left, metalDistanceCheck, metal);
        RaycastHit2D leftTopHit = Physics2D.Raycast(TL, Vector2.left, metalDistanceCheck, metal);
        RaycastHit2D floorCenterHit = Physics2D.Raycast(BC, Vector2.down, metalDistanceCheck, metal);
        RaycastHit2D ceilingCenterHit = Physics2D.Raycast(TC, Vector2.up, ceilingDistanceCheck, metal);

        Debug.DrawRay(TL, Vector2.up * ceilingDistanceCheck, Color.red);
        Debug.DrawRay(TR, Vector2.up * ceilingDistanceCheck, Color.red);
        Debug.DrawRay(TR, Vector2.right * metalDistanceCheck);
        Debug.DrawRay(BRR, Vector2.right * metalDistanceCheck);
        Debug.DrawRay(BR, Vector2.right * metalDistanceCheck);
        Debug.DrawRay(usefulMethods.GetCorner(collide, -0.5f, -1), Vector2.down * metalDistanceCheck);
        Debug.DrawRay(usefulMethods.GetCorner(collide, 0.5f, -1), Vector2.down * metalDistanceCheck);
        Debug.DrawRay(BL, Vector2.left * metalDistanceCheck);
        Debug.DrawRay(BLL, Vector2.left * metalDistanceCheck);
        Debug.DrawRay(TL, Vector2.left * metalDistanceCheck);
        Debug.DrawRay(BC, Vector2.down * metalDistanceCheck);
        Debug.DrawRay(TC, Vector2.up * ceilingDistanceCheck, Color.red);

        // Any one of the three upward hits is enough to count as stuck to the ceiling.
        if (ceilingLeftHit || ceilingCenterHit || ceilingRightHit)
        {
            magnetizedToCeiling = true;
        }
        else
        {
            magnetizedToCeiling = false;
        }

        // The previous value is saved first so a change can be detected after it is overwritten.
        bool priorTouchingRight = magnetizedToRightWall;
        if (rightTopHit || rightMiddleHit || rightBottomHit)
        {
            magnetizedToRightWall = true;
        }
        else
        {
            magnetizedToRightWall = false;
        }
        // leftRightWallLastFrame is set on any change, when right-wall contact starts as well as
        // when it ends, and clears on the next unchanged check.
        if(magnetizedToRightWall != priorTouchingRight)
        {
            leftRightWallLastFrame = true;
        } else
        {
            leftRightWallLastFrame = false;
        }

        bool priorTouchingLeft = magnetizedToLeftWall;
        if (leftBottomHit || leftMiddleHit || leftTopHit)
        {
            magnetizedToLeftWall = true;
        }
        else
        {
            magnetizedToLeftWall = false;
        }
        // Same edge detection for the left side: a change in either direction sets
        // leftLeftWallLastFrame for one check.
        if (magnetizedToLeftWall != priorTouchingLeft)
        {
            leftLeftWallLastFrame = true;
        }
        else
        {
            leftLeftWallLastFrame = false;
        }

        // Downward rays count here even though no floor flag is kept, so standing on metal alone
        // makes isTouchingMetal true.
        if (ceilingLeftHit || ceilingRightHit || rightTopHit || rightMiddleHit || rightBottomHit || floorLeftHit || floorRightHit || leftBottomHit || leftMiddleHit || leftTopHit || floorCenterHit || ceilingCenterHit)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
