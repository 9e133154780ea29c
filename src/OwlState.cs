/*
 * Shows the owl sprite matching the player's stage and can animate a stage-up once after a scene
 * load. Reset counts checkpoint levels up to the stored last-upgrade level id and, when
 * UpgradeOwlOnLoad is set, shows the previous sprite before UpgradeOwl plays the explosion, sound,
 * fade swap and info window.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image), typeof(FadingWindow))]
public class OwlState : MonoBehaviour {
	public static bool UpgradeOwlOnLoad;

	public Sprite[] sprites;
	public ParticleSystem explosion;
	public AudioClip upgradeAudioClip;
	public Common.TransofrmationPanel panel;

	private Image image;

	public void Reset()
	{
		int owlIndex = 0;
		int bottleId = Common.PlayerPrefManager.GetLevelIdForLastUpgrade();
		// Inclusive count: an id of 9 covers checkpoints 2 and 9, giving stage 2.
		for (int i = 0; i <= bottleId; ++i)
			if (Common.LevelList.Levels[i].isCheckpoint)
				owlIndex++;
		if (UpgradeOwlOnLoad && owlIndex > 0)
		{
			image.sprite = sprites[owlIndex - 1];
			StartCoroutine(UpgradeOwl(owlIndex));
		}
		else
			image.sprite = sprites[owlIndex];
		UpgradeOwlOnLoad = false;
	}

	private System.Collections.IEnumerator UpgradeOwl(int index) {

		yield return new WaitForSeconds(0.5f);
		
		var obj = Instantiate(explosion.gameObject, transform.position, transform.rotation);
		SoundManager.instance.PlayOneShot(upgradeAudioClip);
		obj.transform.localScale *= 10.0f;
		// Destroyed once the system's duration plus its constant start lifetime has passed, so the
		// last particles can finish.
		Destroy(obj, explosion.main.duration + explosion.main.startLifetime.constant);

		var fadingWindow = GetComponent <FadingWindow>();
		fadingWindow.FadeOutButNotDisable();

		yield return new WaitForSeconds(0.75f);

		image.sprite = sprites[index];
		fadingWindow.FadeIn();

		yield return new WaitForSeconds(1);
		panel.ShowWindow(OwlInfoList.texts[index - 1].title, OwlInfoList.texts[index - 1].mainText);
	}

	private void Awake () {
		image = GetComponent <Image>();
	}

	private void Start () {
		Reset();
	}
}
