/*
 * Fades a SpriteRenderer's alpha linearly in or out from its current value, one coroutine at a
 * time; starting a fade stops the one running. FadeOut leaves the object active at alpha 0.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FadingSprite : MonoBehaviour {
	public float fadingSpeed = 4;
	private SpriteRenderer spriteRenderer;
	private Coroutine runningCoroutine;

	public void FadeIn() {
		if (runningCoroutine != null)
			StopCoroutine(runningCoroutine);
		// Activated first because Unity cannot start a coroutine on an inactive object.
		gameObject.SetActive(true);
		runningCoroutine = StartCoroutine(DoFadeIn());
	}

	public void FadeOut() {
		if (runningCoroutine != null)
			StopCoroutine(runningCoroutine);
		gameObject.SetActive(true);
		runningCoroutine = StartCoroutine(DoFadeOut());
	}

	private System.Collections.IEnumerator DoFadeIn() {
		var color = spriteRenderer.color;
		while (color.a < 1.0f) {
			// At speed 4 a full fade takes 0.25 seconds; alpha is clamped so it ends exactly at 1.
			color.a += fadingSpeed * Time.deltaTime;
			if (color.a > 1.0f)
				color.a = 1.0f;
			spriteRenderer.color = color;
			yield return null;
		}
		yield return null;
	}

	private System.Collections.IEnumerator DoFadeOut() {
		var color = spriteRenderer.color;
		while (color.a > 0) {
			color.a -= fadingSpeed * Time.deltaTime;
			if (color.a < 0.0f)
				color.a = 0.0f;
			spriteRenderer.color = color;
			yield return null;
		}
		yield return null;
	}

	private void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
}
