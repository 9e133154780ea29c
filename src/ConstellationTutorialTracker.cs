/*
 * Steps the player through the level's scripted tutorial moves, each naming a star, or the first
 * bomb, and a circular area to drag it into. Reset restarts at the first move when the level is a
 * tutorial, SetUpNextMove places a shared target area and dragging hint for the current move, and
 * drop reports from the manager advance to the next move once the target is entered. Picking any
 * other object, a bad star index or running out of moves deactivates the tutorial and destroys its
 * target and hint.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ConstellationTutorialTracker : MonoBehaviour
{
    public GameObject tutorialInterface;

    public Text hintText;

    public GameObject moveTargetPrefab;
    public Transform parentTransform;

    public DraggingHint draggingHintPrefab;

    private ConstellationManager manager;
    private int nextMoveIndex;
    private GameObject nextObject;
    private ConstellationMoveTarget moveTarget;
    private DraggingHint draggingHint;
    private bool active;

    private bool Active
    {
        get
        {
            return active;
        }
        set
        {
            // Assigning the current value does nothing; otherwise the interface fades in or out
            // when it has a FadingWindow, or is simply shown or hidden.
            if (this.active == value)
            {
                return;
            }
            FadingWindow fader = tutorialInterface.GetComponent<FadingWindow>();
            active = value;
            if (fader == null)
            {
                tutorialInterface.SetActive(active);
                return;
            }
            if (active)
            {
                fader.FadeIn();
            } else
            {
                fader.FadeOut();
            }
        }
    }

    // Set up next move based on manager, if any
    private void SetUpNextMove()
    {
        if (!Active) 
        {
            return;
        }
        if (nextMoveIndex >= manager.levelInfo.tutorial.Count)
        {
            Deactivate();
            return;
        }
        var move = manager.levelInfo.tutorial[nextMoveIndex];
        // Update hint text
        hintText.text = move.messageBefore;
        // Valid indices run from -1, which means the first bomb, up to the last star.
        if (move.starIndex < -1 || move.starIndex >= manager.stars.Count) {
            Debug.LogError("Wrong starIndex");
            Deactivate();
            return;
        }
        // Create MoveTarget, if not existing
        if (moveTarget == null) {
            // The target object is created once and reused for later moves, which only move and
            // rescale it.
            GameObject moveTargetObject = Instantiate(moveTargetPrefab, new Vector3(), Quaternion.identity, parentTransform);
            moveTargetObject.name = "MoveTarget";
            moveTarget = moveTargetObject.GetComponent<ConstellationMoveTarget>();
        }
        // Update MoveTarget
        moveTarget.transform.position = parentTransform.position + (Vector3)move.moveToCenter;
        moveTarget.transform.localScale = new Vector3(move.moveToRadius, move.moveToRadius, 1.0f);

        Bomb bomb = manager.bombs.Count > 0 ? manager.bombs[0] : null;
        if (move.starIndex == -1)
        {
            nextObject = bomb.gameObject;
            moveTarget.ExpectedOtherCollider = nextObject.GetComponent<Collider2D>();
        } else
        {
            nextObject = manager.stars[move.starIndex].gameObject;
            moveTarget.ExpectedOtherCollider = nextObject.GetComponent<Collider2D>();
        }

        if (draggingHint == null) {
            // The hint is also created once; later moves only change its endpoints and enable it
            // again.
            draggingHint = Instantiate(draggingHintPrefab.gameObject, transform).GetComponent<DraggingHint>();
            draggingHint.movingSpeed = 3.0f;
            draggingHint.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
        }
        draggingHint.SetEndpoints(move.starIndex == -1 ? bomb.transform.position : manager.stars[move.starIndex].transform.position, 
                              moveTarget.transform.position);
        draggingHint.enabled = true;
    }

    private void CompleteTarget()
    {
        nextMoveIndex++;
        SetUpNextMove();
    }

    public void OnObjectPicked(GameObject obj)
    {
        if (!Active) {
            return;
        }
        draggingHint.enabled = false;
        // Only a wrong pick ends the tutorial; the hint stays hidden during any drag and shows
        // again after a missed drop.
        if (nextObject != null && obj != nextObject) {
            // Wrong object picked, deactivate tutorial
            Deactivate();
        }
    }

    // Returns true if current star has satisfied its move conditions
    public bool OnObjectDropped()
    {
        // Returns true when no move is pending, so the manager treats the drop as satisfying the
        // tutorial.
        if (!Active || moveTarget == null)
        {
            return true;
        }
        if (moveTarget.IsEntered)
        {
            CompleteTarget();
            return true;
        }
        // A drop outside the target shows the hint again for the same move.
        draggingHint.enabled = true;
        return false;
    }

    public void Deactivate()
    {
        Active =  false;
        if (moveTarget != null) {
            Destroy(moveTarget.gameObject);
            moveTarget = null;
        }
        if (draggingHint != null) {
            Destroy(draggingHint.gameObject);
            draggingHint = null;
        }
        nextObject = null;
    }

    public void Reset()
    {
        // Reset reads manager.levelInfo and manager.stars, so the manager must have generated the
        // level before it runs.
        nextMoveIndex = 0;
        Active = manager.levelInfo.IsTutorial;
        SetUpNextMove();
    }

    void Awake()
    {
        manager = GetComponent<ConstellationManager>();
    }

    void Start() {
        Reset();
    }
}
