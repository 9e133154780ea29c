using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common {
	/// <summary>
	/// Progress kept in PlayerPrefs: the current level, won levels, the open level count, the
	/// welcome flag, bottles owned and the level of the last owl upgrade.
	/// </summary>
	public static class PlayerPrefManager {
		private const string CurrentLevelKey = "CurrentLevel";
		private const string OpenLevelCountKey = "OpenLevelCount";
		private const string CompletedLevelKey = "LevelCompleted_";
		private const string BottleKey = "Bottle_";
		private const string WelcomeShownKey = "WelcomeShown";
		private const string LastUpgradeKey = "LastUpgradeLevel";

		static LevelContainer CurrentLevel {
			get { return LevelList.Levels[PlayerPrefs.GetInt(CurrentLevelKey)]; }
		}

		/// <summary>
		/// An id past the last level goes back to the level select.
		/// </summary>
		public static void LoadLevelById(int id) {
			if (id >= LevelList.Levels.Length) {
				LoadLevelSelectPanel();
				return;
			}
			PlayerPrefs.SetInt(CurrentLevelKey, id);
			LevelParams.Instance().levelIndex = LevelList.Levels[id].indexInsideLevel;
			SceneManager.LoadScene(LevelList.Levels[id].path);
		}

		/// <summary>
		/// Leaving a checkpoint later than the last upgrade upgrades the owl, unless noUpgrade.
		/// </summary>
		public static void LoadNextLevel(bool noUpgrade) {
			int id = PlayerPrefs.GetInt(CurrentLevelKey);
			if (!noUpgrade && CurrentLevel.isCheckpoint && id > GetLevelIdForLastUpgrade()) {
				PlayerPrefs.SetInt(LastUpgradeKey, id);
				OwlState.UpgradeOwlOnLoad = true;
			}
			LoadLevelById(id + 1);
		}

		public static void SaveWonLevel() {
			int id = PlayerPrefs.GetInt(CurrentLevelKey);
			PlayerPrefs.SetInt(CompletedLevelKey + id, 1);
			if (GetOpenLevelCount() < id + 2)
				PlayerPrefs.SetInt(OpenLevelCountKey, System.Math.Min(id + 2, LevelList.Levels.Length));
		}

		public static bool IsLevelCompleted(int id) {
			return PlayerPrefs.GetInt(CompletedLevelKey + id) == 1;
		}

		public static int GetOpenLevelCount() {
			return PlayerPrefs.GetInt(OpenLevelCountKey, 1);
		}

		/// <summary>
		/// The lowest open level not yet won, else the last open one.
		/// </summary>
		public static void LoadFirstOpenLevel() {
			int open = GetOpenLevelCount();
			for (int i = 0; i < open; i++) {
				if (!IsLevelCompleted(i)) {
					LoadLevelById(i);
					return;
				}
			}
			LoadLevelById(open - 1);
		}

		public static void LoadLevelSelectPanel() {
			MainMenuManager.LoadLevelSelectPanel = true;
			SceneManager.LoadScene("Scenes/MainMenu");
		}

		public static bool IsWelcomeMessageShown() {
			return PlayerPrefs.GetInt(WelcomeShownKey) == 1;
		}

		public static void SetWelcomeMessageShown() {
			PlayerPrefs.SetInt(WelcomeShownKey, 1);
		}

		public static int GetBottleId() {
			return CurrentLevel.bottleId;
		}

		public static string GetAchievementName() {
			return BottleList.bottles[GetBottleId()].name;
		}

		public static string GetAchievementPath() {
			return BottleList.bottles[GetBottleId()].path;
		}

		public static void SetBottle(int id) {
			PlayerPrefs.SetInt(BottleKey + id, 1);
		}

		public static void DeleteBottle(int id) {
			PlayerPrefs.DeleteKey(BottleKey + id);
		}

		public static bool IsBottleAchieved(int id) {
			return PlayerPrefs.GetInt(BottleKey + id) == 1;
		}

		/// <summary>
		/// -1 until the owl has been upgraded once.
		/// </summary>
		public static int GetLevelIdForLastUpgrade() {
			return PlayerPrefs.GetInt(LastUpgradeKey, -1);
		}

		public static int GetIndexInsideLevel() {
			return CurrentLevel.indexInsideLevel;
		}

		public static string GetTask() {
			return CurrentLevel.task;
		}
	}
}
