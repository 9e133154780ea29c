/*
 * Plays the constellation puzzle through Game's text commands and checks line widths, panels and
 * star positions after drags, replays and bomb blasts. A line's width is what the tests read to
 * tell whether it crosses another. Each scene test starts with Game.Start, so saved progress and
 * static flags from earlier tests are cleared first. The last theory calls the private segment
 * test IsIntersectLine directly by reflection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ConstellationTests
    {
        /// <summary>
        /// Tests compare this width against Star.lineIntersect and Star.lineNotIntersect to tell
        /// whether the named line currently crosses another.
        /// </summary>
        static float Width(string line) { return Game.Get<LineRenderer>(line).widthMultiplier; }

        [Fact]
        public void DraggingAStarMovesItsLinesAndUncrossingThemAllWinsUntilReplay()
        {
            Game.Start();
            Game.Run("click Play", "click Start");
            Assert.Equal(Star.lineIntersect, Width("Line1"));
            Assert.Equal(Star.lineNotIntersect, Width("Line0"));

            // Moving Star_2 to (0, 255) also moves the second point of Line1 there, which clears
            // its last crossing. The win then shows EndPanel, hides Tutorial and stops Star_2 from
            // being dragged.
            Game.Run("drag Star_2 0 255");
            Assert.Equal(new Vector3(0, 255), Game.Get<LineRenderer>("Line1").GetPosition(1));
            Assert.Equal(Star.lineNotIntersect, Width("Line1"));
            Assert.True(Game.Shown("EndPanel"));
            Assert.False(Game.Shown("Tutorial"));
            Assert.False(Game.Get<Common.DraggableObject>("Star_2").enabled);

            // Replay after a win undoes all of it: Star_2 is back at (0, -300), Line1 crosses
            // again, the hint returns and dragging works again.
            Game.Run("click EndReplay");
            Assert.Equal(new Vector3(0, -300), Example.Commands.Find("Star_2").transform.position);
            Assert.Equal(Star.lineIntersect, Width("Line1"));
            Assert.True(Game.Shown("Tutorial/HintText"));
            Assert.True(Game.Get<Common.DraggableObject>("Star_2").enabled);

            // Replay right after a release stops the star where it starts.
            Example.Commands.Drag(Example.Commands.Find("Star_2"), new Vector3(0, 100));
            Game.Run("click Replay");
            Assert.Equal(new Vector3(0, -300), Example.Commands.Find("Star_2").transform.position);
        }

        [Fact]
        public void TheTutorialGoesMoveByMoveAndEndsWhenAnotherStarIsPicked()
        {
            Game.Start();
            Game.Level(6);
            Assert.StartsWith("Some lines intersect", Game.Text("Tutorial/HintText"));
            // On level 6 a correct first move turns the hint to praise and moves MoveTarget on to
            // (-225, 0); picking Star_3 instead ends the tutorial.
            Game.Run("drag Star_0 0 -150");
            Assert.StartsWith("Well done!", Game.Text("Tutorial/HintText"));
            Assert.Equal(new Vector3(-225, 0), Example.Commands.Find("MoveTarget").transform.position);

            Game.Run("drag Star_3 -100 -100");
            Assert.False(Game.Shown("Tutorial"));
            Assert.False(Game.Shown("MoveTarget"));
        }

        [Fact]
        public void TheBombDestroysAsManyStarsAsItsPowerAndHidesTheirLines()
        {
            Game.Start();
            Game.Level(11);
            string played = Game.Run("drag Bomb_0 -200 300");
            Assert.Contains("sound: bomb-explosion", played);
            Assert.False(Game.Shown("Star_0"));
            // Only lines whose first point sits on the blast spot (-200, 300) are disabled; every
            // other line of the nine stays on.
            for (int i = 0; i < 9; i++)
            {
                var line = Example.Commands.Find("Line" + i).GetComponent<LineRenderer>();
                Assert.Equal(line.GetPosition(0) != new Vector3(-200, 300), line.enabled);
            }
            Assert.StartsWith("Well done!", Game.Text("Tutorial/HintText"));
            // The bomb is still present right after the blast and is gone after a one-second wait.
            Game.Run("wait 1");
            Assert.False(Game.Shown("Bomb_0"));

            Game.Run("drag Star_1 100 -250");
            Assert.True(Game.Shown("EndPanel"));

            // With power left after the blast, the bomb shows again once its sound ends.
            Game.Level(33);
            Game.Run("drag Bomb_0 -166 365", "wait 1");
            Assert.False(Game.Shown("Star_0"));
            Assert.True(Game.Get<SpriteRenderer>("Bomb_0").enabled);
        }

        /// <summary>
        /// Worked cases: the diagonals of a square meet at (1, 1); the second pair share only the
        /// point (2, 0) and still count. Parallel segments, collinear segments that are apart, and
        /// a segment lying clear above another all give false.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 2, 2, 0, 2, 2, 0, true)]
        [InlineData(0, 0, 2, 0, 2, 0, 3, 1, true)]
        [InlineData(0, 0, 2, 0, 0, 1, 2, 1, false)]
        [InlineData(0, 0, 1, 1, 2, 2, 3, 3, false)]
        [InlineData(0, 0, 4, 0, 1, 1, 2, 3, false)]
        public void LinesCrossWhenTheyMeetEvenAtAnEnd(float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy, bool crossing)
        {
            // The first two points make one segment and the last two make the other; Invoke
            // returns a boxed bool, which Assert.Equal compares by value.
            var test = typeof(ConstellationManager).GetMethod("IsIntersectLine", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(crossing, test.Invoke(null, new object[] { new Vector3(ax, ay), new Vector3(bx, by), new Vector3(cx, cy), new Vector3(dx, dy) }));
        }
    }
}
