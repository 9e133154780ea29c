/*
 * Loops a hint between two world points while enabled: it waits at the start with one sprite,
 * slides with another, shows a third at the end, then repeats. SetEndpoints sets the points, which
 * are read fresh on each frame.
 */
using UnityEngine;

public class DraggingHint : MonoBehaviour {
	public Sprite beforeDraggingSprite, draggingSprite, afterDraggingSprite;
	public float movingSpeed = 1, dragDelay = 0.5f, resetDelay = 0.5f;

	private Vector3 fromPosition, toPosition;
	private SpriteRenderer sceneSprite;
	private Coroutine draggingCoroutine;

	public void SetEndpoints(Vector3 fromPosition, Vector3 toPosition) {
		this.fromPosition = fromPosition;
		this.toPosition = toPosition;
	}

	System.Collections.IEnumerator DraggingLoop() {
		while (true)
		{
			transform.position = fromPosition;
			sceneSprite.sprite = beforeDraggingSprite;
			yield return new WaitForSeconds(dragDelay);
			
			sceneSprite.sprite = draggingSprite;
			float progress = 0;
			while ((transform.position - toPosition).sqrMagnitude > 1e-6f) {
				// Progress gains movingSpeed * deltaTime per frame, so speed 1 crosses in about
				// one second; Lerp clamps past 1, which ends the loop.
				progress += Mathf.Min(movingSpeed * Time.deltaTime, 1);
				transform.position = Vector3.Lerp(fromPosition, toPosition, progress);
				yield return new WaitForEndOfFrame();
			}
			
			sceneSprite.sprite = afterDraggingSprite;
			yield return new WaitForSeconds(resetDelay);
		}
	}

	private void Awake() {
		sceneSprite = GetComponent<SpriteRenderer>();
	}

	private void OnEnable() {
		sceneSprite.enabled = true;
		draggingCoroutine = StartCoroutine(DraggingLoop());
	}
	
	/// <summary>
	/// Disabling stops the loop and hides the sprite; enabling restarts from the start point.
	/// </summary>
	private void OnDisable() {
		if (draggingCoroutine != null) {
			StopCoroutine(draggingCoroutine);
			draggingCoroutine = null;
			sceneSprite.enabled = false;
		}
	}
}
