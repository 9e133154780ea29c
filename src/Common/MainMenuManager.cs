/*
 * Drives the start scene's three menus: Awake builds one button per LevelList entry across cloned
 * page panels, then ShowMenu picks the visible menu. ShowMenu hides all menus, enables the
 * requested one, sets the title and selected button, refreshes unlocked buttons for Level Select,
 * and shows the welcome panel on the first main-menu visit only. Level loading and saved progress
 * go through PlayerPrefManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

namespace Common {
	public class MainMenuManager : MonoBehaviour {
		public GameObject _MainMenu;
		public GameObject _LevelsMenu;
		public GameObject _AboutMenu;

		public GameObject MenuButton;
		public GameObject AboutButton;
        public GameObject LevelSelectButton;

		public GameObject LevelPanel;
		public GameObject pageIndicator;
		public GameObject WelcomePanel;

		/// <summary>
		/// Read once in Awake: when true the scene opens on Level Select and the flag is cleared,
		/// so later loads open the main menu.
		/// </summary>
		public static bool LoadLevelSelectPanel = false;

		public UnityEngine.UI.Button LevelButtonPrefab;
		public int LevelImagesCount;
		public int levelsPerPanel = 18;

		public Text titleText;
		private string _mainTitle;
		private List <Button> buttons = new List<Button> ();

		public GameObject[] mainMenuOnlyObjects;

		void Awake () {
			_mainTitle = titleText.text;
			setLevelSelect ();
			if (LoadLevelSelectPanel) {
				ShowMenu("LevelSelect");
				LoadLevelSelectPanel = false;
			} else {
				ShowMenu ("MainMenu");
			}
		}

		void setLevelSelect() {
			_LevelsMenu.SetActive (true);
			buttons.Clear ();
			// Ceiling division: 37 levels at 18 per page give (37 + 17) / 18 = 3 panels; the
			// scene's panel and indicator serve as page 0 and the rest are clones under the same
			// parents.
			GameObject[] panels = new GameObject[(LevelList.Levels.Length + levelsPerPanel - 1) / levelsPerPanel];
			GameObject[] pageIndicators = new GameObject[panels.Length];
			panels [0] = LevelPanel;
			pageIndicators [0] = pageIndicator;
			for (int i = 1; i < panels.Length; ++i) {
				panels [i] = Instantiate (LevelPanel, LevelPanel.transform.parent);
				pageIndicators [i] = Instantiate (pageIndicator, pageIndicator.transform.parent);
			}
			float width = pageIndicator.GetComponent<RectTransform> ().rect.width;
			for (int i = 0; i < pageIndicators.Length; ++i) {
				RectTransform rect = pageIndicators [i].GetComponent<RectTransform> ();
				Vector3 pos = rect.localPosition;
				// Spreads indicators one width apart, centred on the original x: with 3 pages they
				// land at x - w, x and x + w.
				rect.localPosition = new Vector3 (pos.x - width * (pageIndicators.Length - 1) / 2 + i * width, pos.y, pos.z);
			}
			
			UnityEngine.Random.InitState (DateTime.Now.Millisecond);

			for (int i = 0; i < LevelList.Levels.Length; i++) {
				Button newButton = Instantiate (LevelButtonPrefab, Vector3.zero, Quaternion.identity) as Button;
				// Integer Range excludes its upper bound, so sprites button0 to
				// button(LevelImagesCount - 1) are picked, reseeded from the clock on each build.
				newButton.image.sprite = Resources.Load<Sprite> ("WheelButtons/button" + UnityEngine.Random.Range (0, LevelImagesCount).ToString ());
				newButton.name = "Button " + i;
				// Button i goes on page i / levelsPerPanel, e.g. button 36 on page 2.
				newButton.transform.SetParent (panels [i / levelsPerPanel].transform, false);
				if (PlayerPrefManager.IsLevelCompleted(i))
					newButton.transform.FindChild ("Checkmark").gameObject.SetActive (true);

				Button tempButton = newButton.GetComponent<Button> ();
				tempButton.interactable = true;
                buttons.Add(tempButton);

				tempButton.onClick.RemoveAllListeners ();
				// Passing i through a method gives each listener its own copy; a lambda here would
				// capture the shared loop variable and every button would load its final value.
				AddListenerToButton (tempButton, i);

				Text tempText = newButton.GetComponentInChildren<Text> ();
				tempText.text = "Lvl " + (i + 1).ToString ();
			}

			SetButtonsInteractable ();
		}

        void SetButtonsInteractable()
        {
            // Only the first GetOpenLevelCount buttons are clickable: a count of 5 unlocks levels
            // 0 to 4, overriding the true set while building.
            int index = 0, cnt = PlayerPrefManager.GetOpenLevelCount();
            for (; index < buttons.Count; ++index)
            {
                if (index < cnt)
                {
                    buttons[index].interactable = true;
                }
                else
                {
                    buttons[index].interactable = false;
                }
            }
        }
		
		void AddListenerToButton (Button button, int id) {
			button.onClick.AddListener (delegate {
				PlayerPrefManager.LoadLevelById (id);
			});
		}

		public void ShowMenu (string name) {
			_MainMenu.SetActive(false);
			_AboutMenu.SetActive(false);
			_LevelsMenu.SetActive (false);
			// An unknown name leaves all three menus hidden and the title unchanged, and still
			// hides the main-menu-only objects.
			switch (name)
			{
			case "MainMenu":
				_MainMenu.SetActive (true);
                EventSystem.current.SetSelectedGameObject(MenuButton);
				titleText.text = _mainTitle;
				break;
			case "LevelSelect":
				SetButtonsInteractable();
				_LevelsMenu.SetActive (true);
                EventSystem.current.SetSelectedGameObject(LevelSelectButton);
                titleText.text = "Level Select";
				break;
			case "About":
				_AboutMenu.SetActive (true);
                EventSystem.current.SetSelectedGameObject(AboutButton);
                titleText.text = "About";
				break;
			}

			bool isMainMenu = name == "MainMenu";

			foreach (var obj in mainMenuOnlyObjects)
				obj.SetActive (isMainMenu);

			// The shown flag is saved as soon as the panel opens, so it appears on one visit only.
			bool showWelcome = isMainMenu && !PlayerPrefManager.IsWelcomeMessageShown();
			WelcomePanel.SetActive(showWelcome);
			if (showWelcome)
				PlayerPrefManager.SetWelcomeMessageShown();
		}

		public void LoadFirstOpenLevel () {
			PlayerPrefManager.LoadFirstOpenLevel ();
		}

		public void switchCharacter () {
		}
	}
}
