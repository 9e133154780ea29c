/*
 * Defines the fixed, ordered list of playable levels; a level's position in LevelList.Levels is
 * the id the menu buttons load and the range OwlState scans for checkpoints. Each entry names a
 * scene path, an index inside that scene, the task text for the start panel, a bottle id, and
 * whether finishing it counts as a checkpoint.
 */
using UnityEngine;

namespace Common {
	public class LevelContainer {
		/// <summary>
		/// Several entries share one scene and differ only by indexInsideLevel.
		/// </summary>
		public string path;
		public int indexInsideLevel;
		/// <summary>
		/// An empty task keeps StartPanel from opening on its own, as for the Witchcraft entries.
		/// </summary>
		public string task;
		public int bottleId;
		/// <summary>
		/// Counted by OwlState: each checkpoint up to a level raises the owl stage by one.
		/// </summary>
		public bool isCheckpoint;

		public LevelContainer(string path, int indexInsideLevel, string task, int bottleId, bool isCheckpoint = false)
		{
			this.path = path;
			this.indexInsideLevel = indexInsideLevel;
			this.task = task;
			this.bottleId = bottleId;
			this.isCheckpoint = isCheckpoint;
		}
	}

	struct LevelList
	{
		static string ConstellationTask = "Arrange the stars in the sky tonight so that no two lines intersect.";
		static string TransfusionTask = "Pour the potion between jars until you get 1L in the following jar:";
		static string BoxTask = "Slide ice cubes to free the diamond from the box.";
		static string EulerianPathTask = "Owlee wants to follow each line once. Tap the stars along the path to guide her.";

		/// <summary>
		/// Order matters: the list index is the level id, so inserting an entry shifts the ids of
		/// all later levels and the checkpoint counts. The 37 entries make three menu pages at 18
		/// per page; checkpoints sit at ids 2, 9, 22 and 28, giving owl stages 1 to 4, which
		/// OwlState pairs with the four OwlInfoList entries. Bottle ids repeat, e.g. 7 and 20 each
		/// appear twice.
		/// </summary>
		public static LevelContainer[] Levels = new LevelContainer[] {
			new LevelContainer("Scenes/LevelConstellations", 0, ConstellationTask, 0),
			new LevelContainer("Scenes/LevelTransfusion", 0, "", 3),
			new LevelContainer("Scenes/LevelWitchcraft", 0, "", 2, true),
			new LevelContainer("Scenes/LevelBox", 0, BoxTask, 14),
			new LevelContainer("Scenes/LevelEulerianPath/AquariusTutorial", 0, EulerianPathTask, 1),

			new LevelContainer("Scenes/LevelWitchcraft", 1, "", 5),
			new LevelContainer("Scenes/LevelConstellations", 1, ConstellationTask, 9),
			new LevelContainer("Scenes/LevelEulerianPath/PavoTutorial", 1, EulerianPathTask, 4),
			new LevelContainer("Scenes/LevelTransfusion", 1, TransfusionTask, 7),

			new LevelContainer("Scenes/LevelWitchcraft", 2, "", 10, true),
			new LevelContainer("Scenes/LevelBox", 1, BoxTask, 2),
			new LevelContainer("Scenes/LevelConstellations", 2, ConstellationTask, 11),
			new LevelContainer("Scenes/LevelEulerianPath/CetusTutorial", 2, EulerianPathTask, 3),
			new LevelContainer("Scenes/LevelBox", 2, BoxTask, 12),

			new LevelContainer("Scenes/LevelWitchcraft", 3, "", 13),
			new LevelContainer("Scenes/LevelConstellations", 3, ConstellationTask, 19),
			new LevelContainer("Scenes/LevelBox", 3, BoxTask, 21),
			new LevelContainer("Scenes/LevelEulerianPath/Pavo", 3, EulerianPathTask, 20),

			new LevelContainer("Scenes/LevelConstellations", 4, ConstellationTask, 1),
			new LevelContainer("Scenes/LevelWitchcraft", 4, "", 22),
			new LevelContainer("Scenes/LevelEulerianPath/Aquarius", 4, EulerianPathTask, 15),
			new LevelContainer("Scenes/LevelBox", 4, BoxTask, 16),

			new LevelContainer("Scenes/LevelWitchcraft", 5, "", 23, true),
			new LevelContainer("Scenes/LevelConstellations", 5, ConstellationTask, 17),
			new LevelContainer("Scenes/LevelWitchcraft", 6, "", 18),
			new LevelContainer("Scenes/LevelTransfusion", 3, TransfusionTask, 7),
			new LevelContainer("Scenes/LevelConstellations", 6, ConstellationTask, 4),
			new LevelContainer("Scenes/LevelEulerianPath/Cetus", 5, EulerianPathTask, 20),

			new LevelContainer("Scenes/LevelWitchcraft", 7, "", 29, true),
			new LevelContainer("Scenes/LevelTransfusion", 4, TransfusionTask, 6),
			new LevelContainer("Scenes/LevelConstellations", 7, ConstellationTask, 1),
			new LevelContainer("Scenes/LevelBox", 5, BoxTask, 0),

			new LevelContainer("Scenes/LevelWitchcraft", 8, "", 25),
			new LevelContainer("Scenes/LevelConstellations", 8, ConstellationTask, 4),
			new LevelContainer("Scenes/LevelConstellations", 9, ConstellationTask, 1),
			new LevelContainer("Scenes/LevelBox", 6, BoxTask, 3),
			new LevelContainer("Scenes/LevelWitchcraft", 10, "", 30),
		};
	};
}
