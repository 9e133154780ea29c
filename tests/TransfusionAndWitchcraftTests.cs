/*
 * Plays the jar pouring level and the brewing levels through commands, reading capacity texts,
 * panels and saved bottles. Brewing tests grant bottles with SetBottle before opening a level,
 * because the owned bottles decide what the level shows. Slot finds which slot holds a given
 * bottle, so drags follow that bottle wherever it was placed.
 */
using System.Linq;
using Common;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class TransfusionAndWitchcraftTests
    {
        [Fact]
        public void PouringFillsTheOtherJarKeepsTheSurplusAndTheTargetAmountWins()
        {
            Game.Start();
            Game.Level(1);
            // Level 1 shows its task and a jar image on the start panel, along with a dragging
            // hint.
            Assert.Equal("Pour the potion between jars until you get 1L in the following jar:", Game.Text("StartPanel/Text"));
            Assert.Equal("jar6", Game.Get<UnityEngine.UI.Image>("StartPanel/Image").sprite.name);
            Assert.NotNull(Game.Get<DraggingHint>("DraggingHint(Clone)"));

            // Jar_0 starts with 3 of 3L and Jar_2 with 0 of 1L. Pouring moves only the 1L that
            // Jar_2 can take, leaves 2L in Jar_0, and sends Jar_0 back to (400, 390).
            string played = Game.Run("click Start", "drag Jar_0 260 770");
            Assert.Contains("sound: pouring", played);
            Assert.Equal("2/3L", Game.Text("Jar_0/Canvas/CapacityText"));
            Assert.Equal("1/1L", Game.Text("Jar_2/Canvas/CapacityText"));
            Assert.Equal(new Vector3(400, 390), Commands.Find("Jar_0").transform.position);
            Assert.False(Game.Shown("DraggingHint(Clone)"));

            // Replay refills both jars to their starting amounts.
            Game.Run("click Replay");
            Assert.Equal("3/3L", Game.Text("Jar_0/Canvas/CapacityText"));
            Assert.Equal("0/1L", Game.Text("Jar_2/Canvas/CapacityText"));

            // Jar_0 fills Jar_2, then Jar_2 empties its 1L into Jar_1, which then holds 1 of 2L.
            // That wins the level and disables dragging.
            Game.Run("click Menu", "drag Jar_0 260 770", "drag Jar_2 510 770");
            Assert.Equal("1/2L", Game.Text("Jar_1/Canvas/CapacityText"));
            Assert.True(Game.Shown("EndPanel"));
            Assert.False(Game.Get<DraggableObject>("Jar_0").enabled);
        }

        [Fact]
        public void ADraggedJarStopsAtTheWalls()
        {
            Game.Start();
            Game.Level(1);
            var jar = Commands.Find("Jar_0");
            var drag = jar.GetComponent<DraggableObject>();
            // The drag is driven by hand through Input.mousePosition, so the jar can be checked
            // while the pointer is still held.
            var data = new PointerEventData(EventSystem.current);
            Input.mousePosition = jar.transform.position;
            drag.OnBeginDrag(data);
            // Pulled toward x = -500, the jar is held near x = 50 while the drag lasts.
            Input.mousePosition = new Vector3(-500, 390);
            drag.OnDrag(data);
            Game.Run("wait 1");
            Assert.InRange(jar.transform.position.x, 49.9f, 50.1f);
            drag.OnEndDrag(data);
            Game.Run("wait 1");
            // On release, the jar returns to (400, 390).
            Assert.Equal(new Vector3(400, 390), jar.transform.position);

            // Released where it had already stopped, it still moves on the next drag.
            Game.Run("drag Jar_0 260 770");
            Assert.Equal("1/1L", Game.Text("Jar_2/Canvas/CapacityText"));
        }

        static string Slot(int bottle)
        {
            // First throws if none of the six slots holds the bottle.
            return Enumerable.Range(0, 6).Select(i => "Slot" + i).First(slot => Game.Get<Bottle>(slot).GetId() == bottle);
        }

        [Fact]
        public void BrewingEveryIngredientWinsSpendsThemAndGivesTheResult()
        {
            Game.Start();
            // Owning bottles 0 and 3 makes level 2 show its two-ingredient recipe for Spring
            // Water.
            PlayerPrefManager.SetBottle(0);
            PlayerPrefManager.SetBottle(3);
            Game.Level(2);
            Assert.Equal("Glacial\nIce", Game.Text("RecipeForTwo/Ingredient0/Name"));
            Assert.Equal("Lifestone", Game.Text("RecipeForTwo/Ingredient1/Name"));
            Assert.Equal("Spring\nWater", Game.Text("RecipeForTwo/Result/Name"));
            Assert.Equal("SpringWater", Game.Get<UnityEngine.UI.Image>("RecipeForTwo/Result").sprite.name);

            string first = Slot(0), second = Slot(3);
            // The first ingredient brews with a sound but does not win yet.
            string played = Game.Run("click Start", "drag " + first + " 0 100");
            Assert.Contains("sound: brew", played);
            Assert.False(Game.Shown("EndPanel"));
            Game.Run("drag " + second + " 0 100");
            Assert.Equal("Congratulations!\nYou received Spring\nWater", Game.Text("EndPanel/Text"));
            // The win spends both ingredients and saves the result, bottle 2.
            Assert.False(PlayerPrefManager.IsBottleAchieved(0));
            Assert.False(PlayerPrefManager.IsBottleAchieved(3));
            Assert.True(PlayerPrefManager.IsBottleAchieved(2));
        }

        [Fact]
        public void AWrongBottleSpoilsTheBrewAndRetryStartsAgain()
        {
            Game.Start();
            foreach (var bottle in new[] { 0, 3, 5 })
                PlayerPrefManager.SetBottle(bottle);
            Game.Level(2);
            // Adding bottle 5 after bottle 0 spoils the brew and shows LossPanel; Retry puts both
            // bottles back in their slots.
            Game.Run("click Start", "drag " + Slot(0) + " 0 100", "drag " + Slot(5) + " 0 100");
            Assert.True(Game.Shown("LossPanel"));
            Assert.False(Game.Shown("EndPanel"));

            Game.Run("click Retry");
            Assert.False(Game.Shown("LossPanel"));
            Assert.True(Game.Shown(Slot(0)));
            Assert.True(Game.Shown(Slot(5)));
        }

        [Fact]
        public void AMissingIngredientOffersItsLevelAndAnOwnedResultIsAlreadyBrewed()
        {
            Game.Start();
            PlayerPrefManager.SetBottle(0);
            Game.Level(2);
            // Without bottle 3, a panel names the missing ingredient; MissingGet opens
            // LevelTransfusion and MissingNext opens LevelBox.
            Assert.Equal("You are missing Lifestone. Get it first to complete your recipe.", Game.Text("MissingBottlePanel/Text"));
            Game.Run("click MissingGet");
            Assert.Equal("Scenes/LevelTransfusion", Game.Scene);
            Game.Level(2);
            Game.Run("click MissingNext");
            Assert.Equal("Scenes/LevelBox", Game.Scene);

            // Owning the result makes the level report it as already brewed and hide the recipe.
            PlayerPrefManager.SetBottle(2);
            Game.Level(2);
            Assert.Equal("You have already brewed Spring\nWater", Game.Text("EndPanel/Text"));
            Assert.False(Game.Shown("RecipeForTwo"));
        }

        [Fact]
        public void ALateBrewWithManyOwnedBottlesFillsItsSixSlots()
        {
            Game.Start();
            // Every bottle except 25 is owned.
            for (int bottle = 0; bottle < BottleList.bottles.Length; bottle++)
                if (bottle != 25)
                    PlayerPrefManager.SetBottle(bottle);
            Game.Level(32);
            var ids = Enumerable.Range(0, 6).Select(i => Game.Get<Bottle>("Slot" + i).GetId()).ToArray();
            // The six slots hold six different bottles, among them 6, 0 and 1.
            Assert.Equal(6, ids.Distinct().Count());
            Assert.Subset(ids.ToHashSet(), new[] { 6, 0, 1 }.ToHashSet());

            // Its result, owned too, is found past the filled slots.
            PlayerPrefManager.SetBottle(25);
            Game.Level(32);
            Assert.Equal("You have already brewed Potion of\nTranquility", Game.Text("EndPanel/Text"));
        }
    }
}
