/*
 * Checks saved progress through PlayerPrefManager: how many levels are open, which levels and
 * bottles are won, which level Play picks, and when leaving a level flags an owl upgrade. Scene
 * tests open levels and wait 0.1 seconds for the load. The last two tests only read LevelList,
 * RecipeList and the box files, without Game.Start.
 */
using System.Linq;
using Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressTests
    {
        [Fact]
        public void WinningOpensTheNextLevelAndPlayGoesToTheLowestOpenLevelNotWon()
        {
            Game.Start();
            // A fresh start has only level 0 open; winning it records the level and its bottle and
            // opens one more level.
            Assert.Equal(1, PlayerPrefManager.GetOpenLevelCount());
            Game.Level(0);
            Game.Get<BasicLevelInterface>("Level").Win();
            Assert.True(PlayerPrefManager.IsLevelCompleted(0));
            Assert.True(PlayerPrefManager.IsBottleAchieved(LevelList.Levels[0].bottleId));
            Assert.Equal(2, PlayerPrefManager.GetOpenLevelCount());

            // With level 0 won, the first open level not yet won is level 1, which uses
            // LevelTransfusion.
            PlayerPrefManager.LoadFirstOpenLevel();
            Game.Run("wait 0.1");
            Assert.Equal("Scenes/LevelTransfusion", Game.Scene);
            Game.Level(0);
            // Winning level 0 a second time opens nothing new, so the count stays at 2.
            Game.Get<BasicLevelInterface>("Level").Win();
            Assert.Equal(2, PlayerPrefManager.GetOpenLevelCount());

            for (int id = 0; id < LevelList.Levels.Length; id++)
            {
                PlayerPrefManager.LoadLevelById(id);
                PlayerPrefManager.SaveWonLevel();
            }
            Assert.Equal(LevelList.Levels.Length, PlayerPrefManager.GetOpenLevelCount());
            // Once every level is won, none is left unwon, and the saved CurrentLevel ends on the
            // last id.
            PlayerPrefManager.LoadFirstOpenLevel();
            Game.Run("wait 0.1");
            Assert.Equal(LevelList.Levels.Length - 1, PlayerPrefs.GetInt("CurrentLevel"));
        }

        [Fact]
        public void NextLevelUpgradesTheOwlOnlyWhenLeavingALaterCheckpoint()
        {
            Game.Start();
            Game.Level(2);
            // Leaving level 2 sets UpgradeOwlOnLoad and records 2 as the last upgrade; loading
            // LevelBox then clears the flag.
            PlayerPrefManager.LoadNextLevel(false);
            Assert.True(OwlState.UpgradeOwlOnLoad);
            Assert.Equal(2, PlayerPrefManager.GetLevelIdForLastUpgrade());
            Game.Run("wait 0.1");
            Assert.Equal("Scenes/LevelBox", Game.Scene);
            Assert.False(OwlState.UpgradeOwlOnLoad);

            // Leaving level 2 again, leaving level 3, or leaving level 9 with true sets no flag,
            // and 2 stays recorded.
            foreach (var id in new[] { 2, 3 })
            {
                Game.Level(id);
                PlayerPrefManager.LoadNextLevel(false);
                Assert.False(OwlState.UpgradeOwlOnLoad);
            }
            Game.Level(9);
            PlayerPrefManager.LoadNextLevel(true);
            Assert.False(OwlState.UpgradeOwlOnLoad);
            Assert.Equal(2, PlayerPrefManager.GetLevelIdForLastUpgrade());

            Game.Level(LevelList.Levels.Length - 1);
            // Moving on from the last level returns to the menu on Level Select.
            PlayerPrefManager.LoadNextLevel(true);
            Game.Run("wait 0.1");
            Assert.Equal("Scenes/MainMenu", Game.Scene);
            Assert.Equal("Level Select", Game.Text("Title"));
        }

        [Fact]
        public void EveryBoxLevelOfTheLevelListLoadsFromItsFile()
        {
            // A bare BoxGenerator is built without Game.Start. Its size is set to 6 by 6 first,
            // because ParseBox rejects text of another size.
            var generator = new GameObject("Generator", typeof(BoxGenerator)).GetComponent<BoxGenerator>();
            generator.boxWidth = generator.boxHeight = 6;
            foreach (var level in LevelList.Levels.Where(l => l.path == "Scenes/LevelBox"))
            {
                var box = generator.LoadLevelFromFile(level.indexInsideLevel);
                Assert.NotNull(box);
                // Every box level's file parses and holds exactly one target block; file 0 is the
                // tutorial, and index 8 gives null.
                Assert.Single(box.blocks, b => b.isTarget);
            }
            Assert.True(generator.LoadLevelFromFile(0).isTutorial);
            Assert.Null(generator.LoadLevelFromFile(8));
        }

        [Fact]
        public void TheLevelListPlaysEveryPuzzleWithItsTaskAndItsLastBrewCanBeMade()
        {
            var constellations = LevelList.Levels.Where(l => l.path == "Scenes/LevelConstellations").ToArray();
            // Constellation levels use indices 0 to 9 in list order.
            Assert.Equal(Enumerable.Range(0, 10), constellations.Select(l => l.indexInsideLevel));
            Assert.All(constellations, l => Assert.StartsWith("Arrange the stars", l.task));
            Assert.All(LevelList.Levels.Where(l => l.path == "Scenes/LevelBox"), l => Assert.StartsWith("Slide ice cubes", l.task));

            int last = LevelList.Levels.Length - 1;
            // The last level's indexInsideLevel picks its recipe, and the recipe's result is that
            // level's bottle. Each ingredient is the bottle of an earlier level, so the last brew
            // can be made.
            var recipe = RecipeList.recipes[LevelList.Levels[last].indexInsideLevel];
            Assert.Equal(LevelList.Levels[last].bottleId, recipe.result);
            foreach (var ingredient in recipe.ingredients)
                Assert.Contains(LevelList.Levels.Take(last), l => l.bottleId == ingredient);
        }
    }
}
