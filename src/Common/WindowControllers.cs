/*
 * Panel behaviours for a level's UI, each fading through a FadingWindow on the same GameObject
 * that Awake caches. Level progress and loading go through the static PlayerPrefManager, while
 * Replay buttons fade their panel and call BasicLevelInterface.Replay so the level's subscribers
 * restart it. BasicLevelInterface.Win reaches EndPanel.onWin, and OwlState fills
 * TransofrmationPanel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
	[RequireComponent(typeof(FadingWindow))]
	public class EndPanel : MonoBehaviour {
		private const string endString = "Congratulations!\nYou received ";

		public BasicLevelInterface controller;
		public Text congratsText;
		public Image achievement;
		private FadingWindow fadingWindow;
		
		public void onClickNext()
		{
			PlayerPrefManager.LoadNextLevel(false);
			fadingWindow.FadeOut();
		}

		public void onClickNextNoUpgrade()
		{
			PlayerPrefManager.LoadNextLevel(true);
			fadingWindow.FadeOut();
		}
		
		public void onClickReplay()
		{
			// The fade only starts here; Replay runs in the same call, so the restart does not
			// wait for the panel to vanish.
			fadingWindow.FadeOut();
			controller.Replay();
		}

		/// <summary>
		/// A non-empty optionalEndString replaces the default greeting, and the achievement name is
		/// appended in both cases.
		/// </summary>
		public void onWin(string optionalEndString = "")
		{
			gameObject.SetActive(true);

			PlayerPrefManager.SaveWonLevel();
			if (optionalEndString.Length == 0)
				congratsText.text = endString + PlayerPrefManager.GetAchievementName();
			else
				congratsText.text = optionalEndString + PlayerPrefManager.GetAchievementName();

			string filename = PlayerPrefManager.GetAchievementPath();
			// An empty path hides the achievement image; a later win with a path shows it again.
			achievement.enabled = filename.Length != 0;
			if (filename.Length != 0)
				achievement.sprite = Resources.Load<Sprite> (filename);

			fadingWindow.FadeIn();
			PlayerPrefManager.SetBottle(PlayerPrefManager.GetBottleId());
		}

		private void Awake() {
			// RequireComponent guarantees the FadingWindow this caches exists.
			fadingWindow = GetComponent <FadingWindow>();
		}
		
	}

	[RequireComponent(typeof(FadingWindow))]
	public class HintPanel : MonoBehaviour {
		private FadingWindow fadingWindow;

		public void onOpenPanel()
		{
			fadingWindow.FadeIn();
		}

		public void onClickTask()
		{
			
		}

		public void onClickHint()
		{
			
		}

		public void onContinue()
		{
			fadingWindow.FadeOut();
		}

		private void Awake()
		{
			fadingWindow = GetComponent <FadingWindow>();
		}
	}

	[RequireComponent(typeof(FadingWindow))]
	public class PlayPanel : MonoBehaviour {
		public BasicLevelInterface controller;
		private FadingWindow fadingWindow;

		public void OnButtonSkipLevel()
		{
			// Skipping passes true, the same flag as onClickNextNoUpgrade on the end panel.
			PlayerPrefManager.LoadNextLevel(true);
		}

		public void OnButtonSelectLevel()
		{
			PlayerPrefManager.LoadLevelSelectPanel();
		}
		
		public void OnButtonReplay()
		{
			fadingWindow.FadeOut();
			controller.Replay();
		}

		private void Awake()
		{
			 fadingWindow = GetComponent <FadingWindow>();
		}
	}

	[RequireComponent(typeof(FadingWindow))]
	public class StartPanel : MonoBehaviour {
		public Text text;
		public Image image;
		private FadingWindow fadingWindow;

		public void SetText(string value)
		{
			text.text = value;
		}

		public void SetImage(string path)
		{
			image.sprite = Resources.Load<Sprite> (path);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			// Each call restarts the fade from alpha 0 through FadingWindow.FadeIn.
			fadingWindow.FadeIn();
		}

		private void Awake()
		{
			fadingWindow = GetComponent <FadingWindow>();
			// Levels without a task leave the panel to their manager.
			string task = PlayerPrefManager.GetTask();
			if (task.Length > 0)
			{
				SetText(task);
				Show();
			}
		}
	}

	[RequireComponent(typeof(FadingWindow))]
	public class TransofrmationPanel : MonoBehaviour {
		public Text titleText;
		public Text mainText;
		private FadingWindow fadingWindow;

		/// <summary>
		/// Used by OwlState after an upgrade, with the OwlInfoList entry for the new stage.
		/// </summary>
		public void ShowWindow(string title, string text)
		{
			gameObject.SetActive(true);
			titleText.text = title;
			mainText.text = text;
			fadingWindow.FadeIn();
		}

		private void Awake()
		{
			fadingWindow = GetComponent <FadingWindow>();
		}
	}
}
