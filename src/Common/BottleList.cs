/*
 * Defines the fixed catalogue of bottles. Each entry pairs a display name with a Resources path to
 * its sprite, and its position in the array is the bottle id. Recipes, PlayerPrefManager calls,
 * level data and the panels all refer to bottles by that id, and they read the name and path from
 * here when drawing a bottle.
 */
using UnityEngine;

namespace Common {
    public class BottleList {
        /// <summary>
        /// Thirty-one entries hold ids 0 to 30. Reordering or inserting an entry shifts every later
        /// id, which changes the bottle that each recipe id and each PlayerPrefManager id refers
        /// to. A \n in a name splits the label across two lines of UI text. Ids 17 and 28 use the
        /// same path, so they draw the same sprite while staying separate bottles.
        /// </summary>
        public static BottleInfo[] bottles = {new BottleInfo("Glacial\nIce", "Bottles/GlacialIce"),
                                                       new BottleInfo("Night\nBloom", "Bottles/NightBloom"),
                                                       new BottleInfo("Spring\nWater", "Bottles/SpringWater"),
                                                       new BottleInfo("Lifestone", "Bottles/LifeStone"),
                                                       new BottleInfo("Lake\nLily", "Bottles/LakeLily"),
                                                       new BottleInfo("Butterflies", "Bottles/Butterflies"),
                                                       new BottleInfo("Moonsalt", "Bottles/Moonsalt"),
                                                       new BottleInfo("Passion\nGlass", "Bottles/PassionGlass"),
                                                       new BottleInfo("Radiant\nGems", "Bottles/RadiantGems"),
                                                       new BottleInfo("Bashful\nfrog", "Bottles/BashfulFrog"),
                                                       new BottleInfo("Heart\n of the Prince", "Bottles/HeartOfPrince"),
                                                       new BottleInfo("Poseidon’s\nTears", "Bottles/PoseidonsTears"),
                                                       new BottleInfo("Golden\nCoral", "Bottles/GoldenCoral"),
                                                       new BottleInfo("Golden\nFish", "Bottles/GoldenFish"),
                                                       new BottleInfo("Tiger\nLily", "Bottles/TigerLily"),
                                                       new BottleInfo("Dragonstone", "Bottles/DragonStone"),
                                                       new BottleInfo("Lava", "Bottles/Lava"),
                                                       new BottleInfo("Sunstone", "Bottles/SunStone"),
                                                       new BottleInfo("Dragonflame", "Bottles/DragonFlame"),
                                                       new BottleInfo("Black\nWidow", "Bottles/BlackWidow"),
                                                       new BottleInfo("Arcane\nCrystal", "Bottles/ArcaneCrystal"),
                                                       new BottleInfo("Swamp\nWater", "Bottles/SwampWater"),
                                                       new BottleInfo("Deadly\nPoison", "Bottles/DeadlyPoison"),
                                                       new BottleInfo("Sick\nfish", "Bottles/SickFish"),
                                                       new BottleInfo("Algae", "Bottles/Algae"),
                                                       new BottleInfo("Potion of\nTranquility", "Bottles/PotionOfTranquility"),
                                                       new BottleInfo("Elixir of\nLion’s Strength", "Bottles/ElixirOfLionsStrength"),
                                                       new BottleInfo("Evil\nTendril", "Bottles/EvilTendril"),
                                                       new BottleInfo("Sun\nStone", "Bottles/SunStone"),
                                                       new BottleInfo("Love\nPotion", "Bottles/LovePotion"),
                                                       new BottleInfo("Elixir of\nPavo’s Beauty", "Bottles/ElixirOfPavosBeauty")
        };
        /// <summary>
        /// Value type, so a copy taken from the array is independent; the code here reads fields
        /// directly from bottles[id].
        /// </summary>
        public struct BottleInfo
        {
            /// <summary>
            /// Label text shown under a bottle and inserted into the missing-bottle message.
            /// </summary>
            public string name;
            /// <summary>
            /// Path passed to Resources.Load&lt;Sprite&gt;; MissingBottlePanel hides its image when
            /// this is empty.
            /// </summary>
            public string path;
            public BottleInfo(string name, string path) {
                this.name = name;
                this.path = path;
            }
        }


    }
}
