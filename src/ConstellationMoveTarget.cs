/*
 * Trigger area for one tutorial move: IsEntered is true while the expected collider overlaps it,
 * and assigning a new expected collider clears it, so an earlier overlap never counts for the next
 * move.
 */
using Common;
using UnityEngine;

public class ConstellationMoveTarget : MonoBehaviour
{
    private Collider2D expectedOtherCollider;
    private bool isEntered;

    public Collider2D ExpectedOtherCollider
    {
        get
        {
            return expectedOtherCollider;
        }
        set
        {
            expectedOtherCollider = value;
            isEntered = false;
        }
    }

    public bool IsEntered
    {
        get
        {
            return isEntered;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other == expectedOtherCollider)
        {
            isEntered = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other == expectedOtherCollider)
        {
            isEntered = false;
        }
    }
}
