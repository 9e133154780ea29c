/// <summary>
/// Holds the title and body text shown in the transformation window after each owl upgrade.
/// OwlState reads entry stage - 1 for stages 1 to 4, so the order must follow the checkpoint order
/// in LevelList.
/// </summary>
public class OwlInfoList {
	public struct OwlInfo {
		public string title;
		public string mainText;
		public OwlInfo(string title, string mainText) {
			this.title = title;
			this.mainText = mainText;
		}
	}

	public static OwlInfo[] texts = new OwlInfo[]{
			new OwlInfo("Metamorphose!", "You splashed a potion on the egg and oh joy - it transformed to Owlee! Brew more potions to reborn your Owlee along Samsara wheel."),
			new OwlInfo("Owl you need is puzzle!", "Caution! Owlee has just transmuted. Your new bird is wise and playful. Keep developing her by brewing more potions."),
			new OwlInfo("Well done, Owlee!", "Resolving puzzles,\n" +
			"Improving skills\n"  +
			"You’ll pass through owl\n" +
			"Samsara wheel!\n"),
			new OwlInfo("Solve them owl!", "Owlee took a sip of a potion and transformed. Great progress, clever Owlee."),
		};
}
