/*
 * Plays the box, star path, electric chain and square puzzles and checks positions, sprites, line
 * widths and the end panel. Pieces are moved with commands, and a theory feeds box text straight
 * to the private ParseBox. The chain test seeds UnityEngine.Random before loading so the tiles
 * start the same way on every run. Its helpers compare each tile's exits with Scenes.ChainExits
 * and click a tile until they match.
 */
using System.Linq;
using System.Reflection;
using Common;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PuzzleTests
    {
        /// <summary>
        /// World position of a scene object found by name.
        /// </summary>
        static Vector3 At(string name) { return Commands.Find(name).transform.position; }

        [Fact]
        public void BoxBlocksSlideAlongTheirAxisStopAtBlocksAndWallsAndTheDiamondLeavesByTheExit()
        {
            Game.Start();
            Game.Level(3);
            Assert.NotNull(Game.Get<DraggingHint>("DraggingHint(Clone)"));
            // Dragged toward (250, 50), the diamond stops at (-50, 50), and the dragging hint is
            // gone after this first drag.
            Game.Run("click Start", "drag Diamond(Clone) 250 50");
            Assert.Equal(new Vector3(-50, 50), At("Diamond(Clone)"));
            Assert.False(Game.Shown("DraggingHint(Clone)"));

            // Block2 starts at (150, 150) and moves only along its axis: aimed at (60, -130), it
            // ends at (150, -150) with x unchanged. That clears the diamond's way, so it reaches
            // (150, 50) and wins.
            Game.Run("drag Block2(Clone) 60 -130");
            Assert.Equal(new Vector3(150, -150), At("Block2(Clone)"));
            Game.Run("drag Diamond(Clone) 400 50");
            Assert.Equal(new Vector3(150, 50), At("Diamond(Clone)"));
            Assert.True(Game.Shown("EndPanel"));

            // Replay puts Block2 back, so the diamond stops at (-50, 50) again.
            Game.Run("click EndReplay", "drag Diamond(Clone) 250 50");
            Assert.Equal(new Vector3(150, 150), At("Block2(Clone)"));
            Assert.Equal(new Vector3(-50, 50), At("Diamond(Clone)"));
        }

        /// <summary>
        /// Only the first case is accepted: six rows of six characters and a last line of four
        /// numbers. The others differ by a height of 5, a row of five characters, changed blocks,
        /// no r+ pair, or a last line of three numbers.
        /// </summary>
        [Theory]
        [InlineData("6 6\n......\n....|.\nr+..+.\n......\n......\n......\n4 1 4 3", true)]
        [InlineData("6 5\n......\n......\nr+....\n......\n......", false)]
        [InlineData("6 6\n......\n.....\nr+....\n......\n......\n......", false)]
        [InlineData("6 6\n......\n...x+.\nr+....\n......\n......\n......", false)]
        [InlineData("6 6\n......\n.---+.\nr+....\n......\n......\n......", false)]
        [InlineData("6 6\n.....-\n......\nr+....\n......\n......\n......", false)]
        [InlineData("6 6\n......\n.l+...\nr+....\n......\n......\n......", false)]
        [InlineData("6 6\n......\n.-+...\n......\n......\n......\n......", false)]
        [InlineData("6 6\n......\n......\nr+....\n......\n......\n......\n1 2 3", false)]
        public void BoxTextMustMatchTheBoxAndHoldWholeBlocksAndOneTarget(string text, bool valid)
        {
            var generator = new GameObject("Generator", typeof(BoxGenerator)).GetComponent<BoxGenerator>();
            generator.boxWidth = generator.boxHeight = 6;
            var parse = typeof(BoxGenerator).GetMethod("ParseBox", BindingFlags.NonPublic | BindingFlags.Instance);
            // ParseBox returns null for text it rejects.
            Assert.Equal(valid, parse.Invoke(generator, new object[] { text }) != null);
        }

        [Fact]
        public void EveryStarPathIsWonByUsingEachLinkOnce()
        {
            foreach (var graph in Scenes.Graphs)
            {
                Game.Start();
                // Each graph's level is found by a path ending in the graph's name, and only
                // tutorial graphs show ClickingHint.
                Game.Level(System.Array.FindIndex(LevelList.Levels, l => l.path.EndsWith("/" + graph.Name)));
                Assert.Equal(graph.Name.EndsWith("Tutorial"), Game.Shown("ClickingHint"));
                // Clicking the stars in the graph's path order wins the level.
                Game.Run(graph.Path.Select(star => "click Star " + star).ToArray());
                Assert.True(Game.Shown("EndPanel"), graph.Name);
                Assert.False(Game.Shown("ClickingHint"));
            }
        }

        [Fact]
        public void AStarOffThePathOrAUsedLinkStartsOverAndReplayClearsThePath()
        {
            Game.Start();
            Game.Level(4);
            Game.Run("click Star A");
            Assert.Equal("star-selected", Game.Get<SpriteRenderer>("Star A").sprite.name);
            // Clicking Star C after A undoes the selection. After A then B, Link AB widens from 16
            // to 40, and clicking A again returns it to 16 and starts over.
            Game.Run("click Star C");
            Assert.Equal("star", Game.Get<SpriteRenderer>("Star A").sprite.name);
            Game.Run("click Star A", "click Star B");
            Assert.Equal(40, Game.Get<LineRenderer>("Link AB").widthMultiplier);
            Game.Run("click Star A");
            Assert.Equal(16, Game.Get<LineRenderer>("Link AB").widthMultiplier);
            // Replay clears the path, leaving the link thin and Star B unselected.
            Game.Run("click Star A", "click Star B", "click Replay");
            Assert.Equal(16, Game.Get<LineRenderer>("Link AB").widthMultiplier);
            Assert.Equal("star", Game.Get<SpriteRenderer>("Star B").sprite.name);
        }

        static bool Solved(int row, int col)
        {
            // A tile counts as solved when all four of its exits equal the expected ones for its
            // row and column.
            var exits = Game.Get<ButtonManager>("Tile" + row + col).exits;
            return Enumerable.Range(0, 4).All(exit => exits[exit] == Scenes.ChainExits[row][col, exit]);
        }

        static void Solve(int row, int col)
        {
            // This loop depends on each click turning the tile by 90 degrees until its exits
            // match.
            while (!Solved(row, col))
                Game.Run("click Tile" + row + col);
        }

        static string Light(int row, int col) { return Game.Get<UnityEngine.UI.Image>("Tile" + row + col).overrideSprite.name; }

        [Fact]
        public void LightSpreadsThroughFacingExitsOnlyAndAFullChainWins()
        {
            Game.Start();
            Random.InitState(3);
            Game.Run("load Scenes/LevelElectricChain");
            var end = Commands.Find("Tile10").transform;
            float before = end.eulerAngles.z;
            Game.Run("click Tile10");
            Assert.Equal(Mathf.Repeat(before + 90, 360), end.eulerAngles.z);
            // If that click happened to solve Tile10, one more click unsolves it, so the later
            // check can find Tile10 dark.
            if (Solved(1, 0))
                Game.Run("click Tile10");
            // With five tiles solved but not Tile10, Tile11 lights, Tile10 stays off and there is
            // no win.
            foreach (var tile in new[] { (0, 0), (0, 1), (0, 2), (1, 2), (1, 1) })
                Solve(tile.Item1, tile.Item2);
            Assert.Equal("light-on", Light(1, 1));
            Assert.Equal("light-off", Light(1, 0));
            Assert.False(Game.Shown("EndPanel"));

            Solve(1, 0);
            Assert.Equal("light-on", Light(1, 0));
            Assert.True(Game.Shown("EndPanel"));
            Game.Run("click Replay");
            // After Replay, at least one of the six tiles is dark again.
            Assert.Contains("light-off", Enumerable.Range(0, 6).Select(i => Light(i / 3, i % 3)));
        }

        [Fact]
        public void TurningEverySquarePieceUprightWinsTheLevel()
        {
            Game.Start();
            Game.Run("load Scenes/LevelSquarePuzzle");
            // An angle that drifted just below 270 still turns upright.
            var drifted = Commands.Find("Piece0").transform;
            drifted.eulerAngles = new Vector3(0, 0, 269.99f);
            // A click from 269.99 degrees lands exactly on 0, not on 359.99.
            Game.Run("click Piece0");
            Assert.Equal(0, drifted.eulerAngles.z);
            // Piece0 is set to 90 so that every piece starts out of upright.
            drifted.eulerAngles = new Vector3(0, 0, 90);
            for (int i = 0; i < 4; i++)
            {
                var piece = Commands.Find("Piece" + i).transform;
                Assert.NotEqual(0, piece.eulerAngles.z);
                float before = piece.eulerAngles.z;
                Game.Run("click Piece" + i);
                Assert.Equal(Mathf.Repeat(before + 90, 360), piece.eulerAngles.z);
                // Clicks go on until the angle reads exactly 0.
                while (piece.eulerAngles.z != 0)
                    Game.Run("click Piece" + i);
            }
            Assert.True(Game.Shown("EndPanel"));
        }
    }
}
