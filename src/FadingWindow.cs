/*
 * Fades a whole UI group through CanvasGroup alpha, stopping any fade already running. FadeIn
 * always restarts from alpha 0 and makes the group interactable at once; the fade-outs block input
 * right away and run from the current alpha, then FadeOut deactivates the object while
 * FadeOutButNotDisable leaves it active for a later FadeIn.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadingWindow : MonoBehaviour {
	public float fadingSpeed = 4;
	private CanvasGroup canvasGroup;
	private Coroutine runningCoroutine;

	public void FadeIn()
	{
		if (runningCoroutine != null)
			StopCoroutine(runningCoroutine);
		// Activated first because a coroutine cannot start on an inactive object.
		gameObject.SetActive(true);
		runningCoroutine = StartCoroutine(DoFadeIn());
	}

	public void FadeOut()
	{
		if (runningCoroutine != null)
			StopCoroutine(runningCoroutine);
		gameObject.SetActive(true);
		runningCoroutine = StartCoroutine(DoFadeOut(true));
	}

	public void FadeOutButNotDisable()
	{
		if (runningCoroutine != null)
			StopCoroutine(runningCoroutine);
		gameObject.SetActive(true);
		runningCoroutine = StartCoroutine(DoFadeOut(false));
	}

	private System.Collections.IEnumerator DoFadeIn()
	{
		canvasGroup.interactable = true;
		canvasGroup.alpha = 0;
		while (canvasGroup.alpha < 1.0f)
		{
			canvasGroup.alpha += fadingSpeed * Time.deltaTime;
			if (canvasGroup.alpha > 1.0f)
				canvasGroup.alpha = 1.0f;
			yield return null;
		}
		yield return null;
	}

	private System.Collections.IEnumerator DoFadeOut(bool deactivate) {
		canvasGroup.interactable = false;
		while (canvasGroup.alpha > 0)
		{
			canvasGroup.alpha -= fadingSpeed * Time.deltaTime;
			if (canvasGroup.alpha < 0.0f)
				canvasGroup.alpha = 0.0f;
			yield return null;
		}
		// Deactivating is the last step, since it also stops this coroutine.
		if (deactivate)
			gameObject.SetActive(false);
		yield return null;
	}

	private void Awake() {
		canvasGroup = GetComponent<CanvasGroup>();
	}
}
