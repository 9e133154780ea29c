/*
 * Walks the main menu, the level select and the frame around each level by clicking, then checks
 * titles, texts, button states and the active scene. Wins are made by calling Win on the level or
 * SaveWonLevel directly. This lets the tests reach the end panels and the owl upgrade without
 * playing a puzzle.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuAndFrameTests
    {
        [Fact]
        public void TheWelcomeShowsOnTheFirstVisitOnlyAndTheMenusSwitch()
        {
            Game.Start();
            Assert.True(Game.Shown("WelcomePanel"));
            Game.Run("click Close");
            Assert.False(Game.Shown("WelcomePanel"));
            Game.Run("click About");
            Assert.Equal("About", Game.Text("Title"));
            Assert.True(Game.Shown("AboutText"));
            Game.Run("click Back");
            Assert.Equal("Puzzles", Game.Text("Title"));
            Assert.True(Game.Shown("Logo"));

            // Reloading the menu after Close keeps the welcome hidden, so only the first visit
            // after cleared prefs shows it.
            Game.Run("load Scenes/MainMenu");
            Assert.False(Game.Shown("WelcomePanel"));
        }

        [Fact]
        public void TheLevelSelectOpensOnlyOpenLevelsAndMarksWonOnes()
        {
            Game.Start();
            // Level 0 is marked won without waiting for its scene, so only the saved progress
            // changes before the menu loads.
            PlayerPrefManager.LoadLevelById(0);
            PlayerPrefManager.SaveWonLevel();
            Game.Run("load Scenes/MainMenu", "click Levels");
            Assert.Equal("Level Select", Game.Text("Title"));
            // Labels are one-based: Button 0 reads "Lvl 1", and Button 36 sits on the second
            // LevelPanel clone.
            Assert.Equal("Lvl 1", Game.Text("Button 0/Text"));
            Assert.Equal("Lvl 37", Game.Text("LevelPanel(Clone)[1]/Button 36/Text"));
            // With level 0 won, level 1 is open and level 2 is not, and only level 0 has a
            // checkmark.
            Assert.True(Game.Get<Button>("Button 1").interactable);
            Assert.False(Game.Get<Button>("Button 2").interactable);
            Assert.True(Game.Shown("Button 0/Checkmark"));
            Assert.False(Game.Shown("Button 1/Checkmark"));

            // A locked button leaves the game on MainMenu. The open button loads LevelTransfusion,
            // and so does Play, which picks the first open level not yet won.
            Game.Run("click Button 2");
            Assert.Equal("Scenes/MainMenu", Game.Scene);
            Game.Run("click Button 1");
            Assert.Equal("Scenes/LevelTransfusion", Game.Scene);
            Game.Run("load Scenes/MainMenu", "click Play");
            Assert.Equal("Scenes/LevelTransfusion", Game.Scene);
        }

        [Fact]
        public void TheLevelFrameShowsTheTaskAndItsButtonsSkipSelectAndHint()
        {
            Game.Start();
            Game.Run("click Play");
            Assert.Equal("Arrange the stars in the sky tonight so that no two lines intersect.", Game.Text("StartPanel/Text"));
            Game.Run("click Start");
            Assert.False(Game.Shown("StartPanel"));
            Game.Run("click Hint");
            Assert.True(Game.Shown("HintPanel"));
            Game.Run("click Continue");
            Assert.False(Game.Shown("HintPanel"));

            // Skip moves on to the next level's scene without marking level 0 completed.
            Game.Run("click Skip");
            Assert.Equal("Scenes/LevelTransfusion", Game.Scene);
            Assert.False(PlayerPrefManager.IsLevelCompleted(0));
            Game.Run("click Select");
            Assert.Equal("Scenes/MainMenu", Game.Scene);
            Assert.Equal("Level Select", Game.Text("Title"));
        }

        [Fact]
        public void AWinShowsTheBottleAndNextAfterACheckpointUpgradesTheOwl()
        {
            Game.Start();
            Game.Level(2);
            Assert.Equal("egg", Game.Get<Image>("Owl").sprite.name);
            // Win is called on the level object directly, and the end panel text is read after a
            // one-second wait.
            Game.Get<BasicLevelInterface>("Level").Win();
            Game.Run("wait 1");
            Assert.Equal("Congratulations!\nYou received Spring\nWater", Game.Text("EndPanel/Text"));
            Assert.Equal("SpringWater", Game.Get<Image>("EndPanel/Bottle").sprite.name);

            // Next from level 2 plays owl-upgrade and turns the egg into an owlet. From level 9,
            // NextNoUpgrade keeps the owlet and shows no TransformationPanel.
            string played = Game.Run("click Next", "wait 2");
            Assert.Equal("Scenes/LevelBox", Game.Scene);
            Assert.Contains("sound: owl-upgrade", played);
            Assert.Equal("owlet", Game.Get<Image>("Owl").sprite.name);
            Assert.Equal("Metamorphose!", Game.Text("TransformationPanel/Title"));
            Game.Run("click OwlContinue");
            Assert.False(Game.Shown("TransformationPanel"));

            Game.Level(9);
            Game.Get<BasicLevelInterface>("Level").Win();
            Game.Run("wait 1", "click NextNoUpgrade", "wait 2");
            Assert.Equal("owlet", Game.Get<Image>("Owl").sprite.name);
            Assert.False(Game.Shown("TransformationPanel"));
        }
    }
}
