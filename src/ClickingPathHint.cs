/*
 * Plays a looping hint that walks a sprite along the checkpoints in order, swapping sprites to
 * show a press at each checkpoint, a drag between checkpoints and a release at the last one. Awake
 * caches the SpriteRenderer, OnEnable shows it and starts the loop, and OnDisable stops the loop
 * and hides the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClickingPathHint : MonoBehaviour
{
    public Sprite beforeDraggingSprite;
    public Sprite checkpointSprite;
    public Sprite draggingSprite;
    public Sprite afterDraggingSprite;

    public GameObject[] checkpoints;

    public float movingSpeed = 1.0f;
    public float checkDelay = 0.5f;
    public float checkDuration = 0.2f;

    public float dragDelay = 0.5f;
    public float resetDelay = 0.5f;

    private SpriteRenderer sceneSprite;

    private IEnumerator DraggingLoop()
    {
        while (true)
        {
            // Each pass restarts at the first checkpoint, so checkpoints must hold at least one
            // entry; with exactly one entry, only the final press and release play.
            transform.position = checkpoints[0].transform.position;
            sceneSprite.sprite = beforeDraggingSprite;

            for (int i = 0; i + 1  < checkpoints.Length; i++)
            {
                yield return new WaitForSeconds(checkDelay);
                sceneSprite.sprite = checkpointSprite;
                yield return new WaitForSeconds(checkDuration);
                sceneSprite.sprite = draggingSprite;
                yield return new WaitForSeconds(dragDelay);

                float progress = 0.0f;
                while (progress < 1.0f)
                {
                    // Progress grows by movingSpeed per second and is clamped to 1, so a speed of
                    // 1 takes about one second per segment and ends exactly on the next
                    // checkpoint.
                    progress = Mathf.Min(progress + movingSpeed * Time.deltaTime, 1.0f);
                    transform.position = Vector3.Lerp(checkpoints[i].transform.position, checkpoints[i + 1].transform.position, progress);
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForSeconds(checkDelay);
            sceneSprite.sprite = checkpointSprite;
            yield return new WaitForSeconds(checkDuration);
            sceneSprite.sprite = afterDraggingSprite;
            yield return new WaitForSeconds(resetDelay);
        }
    }

    private Coroutine draggingCoroutine;

    void Awake()
    {
        sceneSprite = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        sceneSprite.enabled = true;
        draggingCoroutine = StartCoroutine(DraggingLoop());
    }

    void OnDisable()
    {
        if (draggingCoroutine != null)
        {
            StopCoroutine(draggingCoroutine);
            draggingCoroutine = null;
            sceneSprite.enabled = false;
        }
    }
}
