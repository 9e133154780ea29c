// The host example's scenes, built in code as Unity would load them: each with only the objects
// and fields its scripts use. Prefabs are objects under an inactive holder that the scripts clone.
using System;
using Common;
using TORBEBEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds every scene in code: Register maps each scene name to a builder, and each builder
    /// creates its objects from nothing and sets the fields the scene's scripts read. Every level
    /// builder first calls LevelFrame. LevelFrame makes the camera and sound, a canvas with the
    /// start, play, hint, end and transformation panels, and the owl; it stores the canvas in ui
    /// and returns the controller that the level's manager is given. Prefabs sit under inactive
    /// holders, so they stay out of the listing until scripts clone them. Layout data for the
    /// star-path and electric-chain levels lives in public tables.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Passed to the main menu manager as its LevelImagesCount.
        /// </summary>
        public const int LevelImagesCount = 4;

        /// <summary>The canvas of the level being built.</summary>
        static Transform ui;

        public static void Register()
        {
            // Each builder runs when its name is loaded.
            Host.RegisterScene("Scenes/MainMenu", MainMenu);
            Host.RegisterScene("Scenes/LevelConstellations", Constellations);
            Host.RegisterScene("Scenes/LevelTransfusion", Transfusion);
            Host.RegisterScene("Scenes/LevelWitchcraft", Witchcraft);
            Host.RegisterScene("Scenes/LevelBox", Box);
            // Each graph gets a scene under Scenes/LevelEulerianPath/, such as
            // Scenes/LevelEulerianPath/Pavo; foreach gives every iteration its own graph variable,
            // so each lambda builds its own graph.
            foreach (var graph in Graphs)
                Host.RegisterScene("Scenes/LevelEulerianPath/" + graph.Name, () => EulerianPath(graph));
            Host.RegisterScene("Scenes/LevelElectricChain", ElectricChain);
            Host.RegisterScene("Scenes/LevelSquarePuzzle", SquarePuzzle);
        }

        // ---- building blocks ----

        static GameObject Make(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            // With worldPositionStays false the object keeps its local values; a null parent
            // leaves it at the scene's root.
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
        {
            var go = Make(name, parent, components);
            // The position is set after parenting, so it is a world position.
            go.transform.position = position;
            return go;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            var label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        static Image Picture(string name, Transform parent, Sprite sprite = null)
        {
            var image = Make(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        static Button MakeButton(string name, Transform parent, UnityAction onClick)
        {
            var go = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
            var button = go.GetComponent<Button>();
            button.image = go.GetComponent<Image>();
            // Prefab buttons and the puzzle tiles pass null; the tiles get their listeners later.
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>Blank art of the given size in pixels, at 1 pixel a unit.</summary>
        static Sprite Art(string name, float width = 100, float height = 100)
        {
            // A centred pivot and 1 pixel per unit make the pixel size the size in world units,
            // which the colliders below match: a 10 by 10 star has a radius-5 collider.
            var sprite = Sprite.Create(new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1);
            sprite.name = name;
            return sprite;
        }

        static AudioClip Sound(string name, float seconds)
        {
            // Mono at 44100 samples a second, with the count truncated: 0.5 seconds gives 22050
            // samples.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>
        /// Each call makes a new inactive root; anything under it is inactive in the hierarchy and
        /// so hidden from show and Find.
        /// </summary>
        static Transform Prefabs() { var holder = new GameObject("Prefabs"); holder.SetActive(false); return holder.transform; }

        static ParticleSystem Explosion(Transform prefabs)
        {
            var system = Make("Explosion", prefabs, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // Half-second duration and half-second particle lifetime.
            system.main = new ParticleSystem.MainModule { duration = 0.5f, startLifetime = new ParticleSystem.MinMaxCurve(0.5f) };
            return system;
        }

        static DraggingHint DraggingHintPrefab(Transform prefabs)
        {
            var hint = Make("DraggingHint", prefabs, typeof(SpriteRenderer), typeof(DraggingHint)).GetComponent<DraggingHint>();
            hint.beforeDraggingSprite = Art("hand");
            hint.draggingSprite = Art("hand-pressed");
            hint.afterDraggingSprite = Art("hand-released");
            return hint;
        }

        static T Panel<T>(string name, Transform parent, bool active) where T : Component
        {
            // The panel's script is added beside a RectTransform; active chooses whether the panel
            // starts shown.
            var go = Make(name, parent, typeof(RectTransform), typeof(T));
            go.SetActive(active);
            return go.GetComponent<T>();
        }

        // ---- main menu ----

        static void MainMenu()
        {
            // EventSystem and canvas are roots; the menus and their buttons go under the canvas.
            Make("EventSystem", null, typeof(EventSystem));
            var canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
            var title = Label("Title", canvas, "Puzzles");
            var logo = Picture("Logo", canvas, Art("owl-logo"));
            // The manager is made before the buttons because their listeners call it.
            var manager = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();

            var mainMenu = Make("MainMenu", canvas, typeof(RectTransform));
            // Play calls the manager directly; the other buttons switch menus by name.
            var play = MakeButton("Play", mainMenu.transform, manager.LoadFirstOpenLevel);
            MakeButton("Levels", mainMenu.transform, () => manager.ShowMenu("LevelSelect"));
            MakeButton("About", mainMenu.transform, () => manager.ShowMenu("About"));

            var levelsMenu = Make("LevelsMenu", canvas, typeof(RectTransform));
            var levelPanel = Make("LevelPanel", levelsMenu.transform, typeof(RectTransform));
            // A 20 by 20 marker at (0, -400).
            var indicator = Make("PageIndicator", levelsMenu.transform, new Vector3(0, -400), typeof(RectTransform), typeof(Image));
            ((RectTransform)indicator.transform).sizeDelta = new Vector2(20, 20);
            var levelsBack = MakeButton("Back", levelsMenu.transform, () => manager.ShowMenu("MainMenu"));

            var aboutMenu = Make("AboutMenu", canvas, typeof(RectTransform));
            Label("AboutText", aboutMenu.transform, "Solve puzzles, win potion bottles, brew recipes and evolve your owl.");
            var aboutBack = MakeButton("Back", aboutMenu.transform, () => manager.ShowMenu("MainMenu"));

            var welcome = Make("WelcomePanel", canvas, typeof(RectTransform));
            Label("WelcomeText", welcome.transform, "Welcome! Tap Play to start your first puzzle.");
            // Close hides the welcome panel itself, without going through the manager.
            MakeButton("Close", welcome.transform, () => welcome.SetActive(false));

            // Level button prefab under its own inactive holder, with a Text label and a hidden
            // Checkmark picture.
            var levelButton = MakeButton("LevelButton", Prefabs(), null);
            Label("Text", levelButton.transform);
            Picture("Checkmark", levelButton.transform, Art("checkmark")).gameObject.SetActive(false);

            // The manager's fields are filled after everything exists; the two Back buttons become
            // AboutButton and LevelSelectButton, as assigned here.
            manager._MainMenu = mainMenu;
            manager._LevelsMenu = levelsMenu;
            manager._AboutMenu = aboutMenu;
            manager.MenuButton = play.gameObject;
            manager.AboutButton = aboutBack.gameObject;
            manager.LevelSelectButton = levelsBack.gameObject;
            manager.LevelPanel = levelPanel;
            manager.pageIndicator = indicator;
            manager.WelcomePanel = welcome;
            manager.LevelButtonPrefab = levelButton;
            manager.LevelImagesCount = LevelImagesCount;
            manager.titleText = title;
            // The logo is the only object listed as main-menu only.
            manager.mainMenuOnlyObjects = new[] { logo.gameObject };
        }

        // ---- the frame every level shares ----

        /// <summary>Camera, sound, the level's panels and the owl; returns the controller.</summary>
        static BasicLevelInterface LevelFrame(bool withStartPanel = true)
        {
            // The canvas is kept in ui for the level builder that runs after this.
            Make("Main Camera", null, typeof(Camera));
            Make("SoundManager", null, typeof(SoundManager));
            ui = Make("UI", null, typeof(RectTransform), typeof(Canvas)).transform;
            var controller = new GameObject("Level").AddComponent<BasicLevelInterface>();

            // Witchcraft passes false and builds recipe panels of its own.
            if (withStartPanel)
            {
                var start = Panel<StartPanel>("StartPanel", ui, true);
                start.text = Label("Text", start.transform);
                start.image = Picture("Image", start.transform);
                var startFader = start.GetComponent<FadingWindow>();
                // Start fades the start panel out through the FadingWindow on the same object.
                MakeButton("Start", start.transform, startFader.FadeOut);
                controller.startPanel = start;
            }

            // The hint panel starts hidden; the play panel's Hint button activates it before
            // calling onOpenPanel, and Continue calls onContinue.
            var hint = Panel<HintPanel>("HintPanel", ui, false);
            Label("Text", hint.transform, "Stuck? Replay the level, or skip it and come back later.");
            MakeButton("Continue", hint.transform, hint.onContinue);

            // The play panel's buttons call into the panel, which holds the controller.
            var play = Panel<PlayPanel>("PlayPanel", ui, true);
            play.controller = controller;
            MakeButton("Skip", play.transform, play.OnButtonSkipLevel);
            MakeButton("Select", play.transform, play.OnButtonSelectLevel);
            MakeButton("Replay", play.transform, play.OnButtonReplay);
            MakeButton("Hint", play.transform, () => { hint.gameObject.SetActive(true); hint.onOpenPanel(); });
            var playFader = play.GetComponent<FadingWindow>();
            // Menu sits on the canvas itself, outside the play panel, and fades the play panel in.
            MakeButton("Menu", ui, playFader.FadeIn);
            controller.playPanel = play;

            // The end panel starts hidden and has buttons for next, next without upgrade, and
            // replay.
            var end = Panel<EndPanel>("EndPanel", ui, false);
            end.controller = controller;
            end.congratsText = Label("Text", end.transform);
            end.achievement = Picture("Bottle", end.transform);
            MakeButton("Next", end.transform, end.onClickNext);
            MakeButton("NextNoUpgrade", end.transform, end.onClickNextNoUpgrade);
            MakeButton("EndReplay", end.transform, end.onClickReplay);
            controller.endPanel = end;

            // The hidden transformation panel is handed to the owl below as its panel.
            var transformation = Panel<TransofrmationPanel>("TransformationPanel", ui, false);
            transformation.titleText = Label("Title", transformation.transform);
            transformation.mainText = Label("Text", transformation.transform);
            var transformationFader = transformation.GetComponent<FadingWindow>();
            MakeButton("OwlContinue", transformation.transform, transformationFader.FadeOut);

            // The owl sits at (0, 600), with five stage sprites from egg to great owl and an
            // explosion under a separate inactive holder.
            var owl = Make("Owl", ui, new Vector3(0, 600), typeof(RectTransform), typeof(OwlState)).GetComponent<OwlState>();
            owl.sprites = new[] { Art("egg"), Art("owlet"), Art("owl"), Art("wise-owl"), Art("great-owl") };
            owl.explosion = Explosion(Prefabs());
            owl.upgradeAudioClip = Sound("owl-upgrade", 1);
            owl.panel = transformation;
            return controller;
        }

        // ---- constellations ----

        static void Constellations()
        {
            // LevelFrame must come first because it sets ui, and the tutorial below is parented to
            // ui.
            var controller = LevelFrame();
            var prefabs = Prefabs();
            var sky = new GameObject("Sky").transform;

            // Generator, manager and tutorial tracker share one object.
            var go = new GameObject("Constellation");
            var generator = Add<ConstellationGenerator>(go);
            var manager = Add<ConstellationManager>(go);
            var tracker = Add<ConstellationTutorialTracker>(go);

            // Star prefab: draggable, with a 10 by 10 sprite and a radius-5 collider.
            var star = Make("Star", prefabs, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(DraggableObject), typeof(ParticleSystem), typeof(Star)).GetComponent<Star>();
            star.GetComponent<SpriteRenderer>().sprite = Art("star", 10, 10);
            star.GetComponent<CircleCollider2D>().radius = 5;

            // Bomb prefab: 100 by 100 sprite and collider, with a half-second explosion sound.
            var bomb = Make("Bomb", prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(DraggableObject), typeof(Bomb)).GetComponent<Bomb>();
            bomb.GetComponent<SpriteRenderer>().sprite = Art("bomb");
            bomb.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
            bomb.explosionAudioClip = Sound("bomb-explosion", 0.5f);

            // Move target: a 2 by 2 marker with a radius-1 trigger collider.
            var target = Make("MoveTarget", prefabs, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ConstellationMoveTarget));
            target.GetComponent<SpriteRenderer>().sprite = Art("target-circle", 2, 2);
            target.GetComponent<CircleCollider2D>().radius = 1;
            target.GetComponent<CircleCollider2D>().isTrigger = true;

            // The tutorial UI starts hidden.
            var tutorial = Make("Tutorial", ui, typeof(RectTransform));
            tutorial.SetActive(false);

            generator.starPrefab = star;
            generator.bombPrefab = bomb;
            // The generator and the tracker both place their objects under the same Sky root.
            generator.parentTransform = sky;
            manager.controller = controller;
            manager.explosion = Explosion(prefabs);
            tracker.tutorialInterface = tutorial;
            tracker.hintText = Label("HintText", tutorial.transform);
            tracker.moveTargetPrefab = target;
            tracker.parentTransform = sky;
            tracker.draggingHintPrefab = DraggingHintPrefab(prefabs);
        }

        // ---- transfusion ----

        static void Transfusion()
        {
            var controller = LevelFrame();
            var prefabs = Prefabs();
            var shelf = new GameObject("Shelf").transform;

            // Jar prefab: a 100 by 150 draggable collider, a child canvas with the capacity label
            // and image, and a slider.
            var jar = Make("Jar", prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(DraggableObject), typeof(Jar));
            jar.GetComponent<BoxCollider2D>().size = new Vector2(100, 150);
            // The jar's draggable is set not to cross bounds; the walls below are put on the
            // Bounds layer.
            jar.GetComponent<DraggableObject>().dontCrossBounds = true;
            var canvas = Make("Canvas", jar.transform, typeof(RectTransform), typeof(Canvas));
            Label("CapacityText", canvas.transform);
            Picture("Image", canvas.transform);
            Make("Slider", jar.transform, typeof(RectTransform), typeof(Slider));

            // Each Rect is x, y, width and height, and the wall is placed at its middle: (-50, 0,
            // 100, 1200) becomes a 100 by 1200 collider at (0, 600), so the wall centres lie at x
            // 0 and 800 and at y 50 and 1150.
            int bounds = LayerMask.NameToLayer("Bounds");
            foreach (var wall in new[] { new Rect(-50, 0, 100, 1200), new Rect(750, 0, 100, 1200), new Rect(0, 0, 800, 100), new Rect(0, 1100, 800, 100) })
            {
                var w = Make("Wall", null, new Vector3(wall.x + wall.width / 2, wall.y + wall.height / 2), typeof(BoxCollider2D));
                w.GetComponent<BoxCollider2D>().size = new Vector2(wall.width, wall.height);
                w.layer = bounds;
            }

            var manager = new GameObject("Transfusion").AddComponent<TransfusionManager>();
            // The generator is fetched from the manager's object; it is not added here.
            var generator = manager.GetComponent<TransfusionGenerator>();
            generator.jarPrefab = jar.GetComponent<Jar>();
            generator.parentTransform = shelf;
            manager.controller = controller;
            manager.pouringAudioClip = Sound("pouring", 1);
            manager.draggingHintPrefab = DraggingHintPrefab(prefabs);
        }

        // ---- witchcraft ----

        static void Witchcraft()
        {
            var controller = LevelFrame(false);
            var prefabs = Prefabs();

            // Six bottle slots in a row at y -300, with x running from -250 to 250 in steps of
            // 100; each is an 80 by 120 draggable collider with an image.
            var bottles = new Bottle[6];
            for (int i = 0; i < bottles.Length; i++)
            {
                var slot = Make("Slot" + i, null, new Vector3(-250 + 100 * i, -300), typeof(BoxCollider2D), typeof(DraggableObject), typeof(Bottle));
                slot.GetComponent<BoxCollider2D>().size = new Vector2(80, 120);
                Picture("Image", slot.transform);
                bottles[i] = slot.GetComponent<Bottle>();
            }
            // The pot is only a 200 by 200 collider at (0, 100), with no script of its own.
            var pot = Make("Pot", null, new Vector3(0, 100), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            pot.size = new Vector2(200, 200);

            var manager = new GameObject("Witchcraft").AddComponent<WitchcraftManager>();
            // Every bottle refers back to the same manager.
            foreach (var bottle in bottles)
                bottle.manager = manager;
            manager.controller = controller;
            manager.bottles = bottles;
            manager.pot = pot;
            manager.explosionParticle = Explosion(prefabs);
            manager.explosionAudioClip = Sound("brew", 1);
            // One recipe panel for each recipe size of two, three and four ingredients, all on the
            // level canvas.
            manager.panelForTwo = RecipePanel("RecipeForTwo", ui, 2);
            manager.panelForThree = RecipePanel("RecipeForThree", ui, 3);
            manager.panelForFour = RecipePanel("RecipeForFour", ui, 4);

            // Hidden loss panel with a Retry button.
            var loss = Panel<LossPanel>("LossPanel", ui, false);
            loss.controller = controller;
            Label("Text", loss.transform, "That is not in the recipe! The potion is spoiled.");
            MakeButton("Retry", loss.transform, loss.OnButtonReplay);
            manager.lossPanel = loss;

            // Hidden missing-bottle panel with next and get buttons.
            var missing = Panel<MissingBottlePanel>("MissingBottlePanel", ui, false);
            missing.controller = controller;
            missing.congratsText = Label("Text", missing.transform);
            missing.bottle = Picture("Bottle", missing.transform);
            MakeButton("MissingNext", missing.transform, missing.OnClickNext);
            MakeButton("MissingGet", missing.transform, missing.OnClickGet);
            manager.missingBottlePanel = missing;
        }

        static StartPanelForWitchcraft RecipePanel(string name, Transform ui, int ingredients)
        {
            var panel = Panel<StartPanelForWitchcraft>(name, ui, false);
            panel.text = Label("Text", panel.transform, "Brew this recipe: drop its bottles into the pot.");
            panel.image = Picture("Image", panel.transform);
            // One picture per ingredient, each with a Name label child, then a result picture with
            // its own Name label.
            panel.recipeBottles = new Image[ingredients];
            for (int i = 0; i < ingredients; i++)
            {
                panel.recipeBottles[i] = Picture("Ingredient" + i, panel.transform);
                Label("Name", panel.recipeBottles[i].transform);
            }
            panel.resultBottle = Picture("Result", panel.transform);
            Label("Name", panel.resultBottle.transform);
            var fader = panel.GetComponent<FadingWindow>();
            // Start fades the recipe panel out.
            MakeButton("Start", panel.transform, fader.FadeOut);
            return panel;
        }

        // ---- box ----

        static void Box()
        {
            var controller = LevelFrame();
            var prefabs = Prefabs();
            var box = new GameObject("Box");
            var generator = Add<BoxGenerator>(box);
            var manager = Add<BoxManager>(box);
            // A 600 by 600 box centred on the origin, 6 cells by 6.
            generator.boxRectangle = new Rect(-300, -300, 600, 600);
            generator.boxWidth = 6;
            generator.boxHeight = 6;
            generator.blockPrefab2x1 = Block("Block2", prefabs, 2);
            generator.blockPrefab3x1 = Block("Block3", prefabs, 3);
            // The target block is built like a 2-long block, under the name Diamond.
            generator.targetBlockPrefab = Block("Diamond", prefabs, 2);
            // The exit is a 100 by 20 sprite only.
            generator.exitPrefab = Make("Exit", prefabs, typeof(SpriteRenderer));
            generator.exitPrefab.GetComponent<SpriteRenderer>().sprite = Art("exit", 100, 20);
            manager.controller = controller;
            manager.draggingHintPrefab = DraggingHintPrefab(prefabs);
        }

        /// <summary>A horizontal block whose origin is the centre of its first cell.</summary>
        static GameObject Block(string name, Transform prefabs, int size)
        {
            var block = Make(name, prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BoxBlock));
            block.GetComponent<SpriteRenderer>().sprite = Art(name.ToLowerInvariant(), size, 1);
            var collider = block.GetComponent<BoxCollider2D>();
            collider.size = new Vector2(size, 1);
            // The collider covers every cell, and the offset moves its centre from the first cell
            // to the block's middle: a 3-long block gets offset 1, so its collider spans -0.5 to
            // 2.5 along x.
            collider.offset = new Vector2((size - 1) / 2f, 0);
            return block;
        }

        // ---- star paths ----

        /// <summary>A constellation: star names and places, its links, and a path that uses
        /// every link once.</summary>
        public class Graph
        {
            public string Name;
            public string[] Stars;
            public Vector2[] Places;
            /// <summary>
            /// Each link is two single-letter star names, and Path is a sequence of those letters.
            /// </summary>
            public string[] Links;
            public string Path;
        }

        /// <summary>
        /// Star i sits at Places[i], and each path walks every link exactly once: PavoTutorial's
        /// CABCD uses CA, AB, BC and CD.
        /// </summary>
        public static readonly Graph[] Graphs =
        {
            new Graph { Name = "AquariusTutorial", Stars = new[] { "A", "B", "C" }, Places = new[] { new Vector2(-200, 0), new Vector2(0, 100), new Vector2(200, 0) },
                        Links = new[] { "AB", "BC" }, Path = "ABC" },
            new Graph { Name = "PavoTutorial", Stars = new[] { "A", "B", "C", "D" }, Places = new[] { new Vector2(0, 200), new Vector2(-150, 0), new Vector2(150, 0), new Vector2(0, -200) },
                        Links = new[] { "AB", "BC", "CA", "CD" }, Path = "CABCD" },
            new Graph { Name = "CetusTutorial", Stars = new[] { "A", "B", "C", "D" }, Places = new[] { new Vector2(-100, -100), new Vector2(100, -100), new Vector2(100, 100), new Vector2(-100, 100) },
                        Links = new[] { "AB", "BC", "CD", "DA", "AC" }, Path = "ABCDAC" },
            new Graph { Name = "Pavo", Stars = new[] { "A", "B", "C", "D", "E" }, Places = new[] { new Vector2(-100, -100), new Vector2(100, -100), new Vector2(100, 100), new Vector2(-100, 100), new Vector2(0, 200) },
                        Links = new[] { "AB", "BC", "CD", "DA", "AC", "BD", "DE", "EC" }, Path = "ABCDACEDB" },
            new Graph { Name = "Aquarius", Stars = new[] { "A", "B", "C", "D", "E", "F" },
                        Places = new[] { new Vector2(-300, 0), new Vector2(-150, 150), new Vector2(0, 0), new Vector2(150, 150), new Vector2(300, 0), new Vector2(0, -150) },
                        Links = new[] { "AB", "BC", "CD", "DE", "CF", "FA" }, Path = "CFABCDE" },
            new Graph { Name = "Cetus", Stars = new[] { "A", "B", "C", "D", "E", "F", "G" },
                        Places = new[] { new Vector2(-200, 100), new Vector2(0, 200), new Vector2(200, 100), new Vector2(200, -100), new Vector2(0, -200), new Vector2(-200, -100), new Vector2(0, 0) },
                        Links = new[] { "AB", "BC", "CD", "DE", "EF", "FA", "GA", "GD" }, Path = "AGDCBAFED" },
        };

        static void EulerianPath(Graph graph)
        {
            // Shared frame, a manager holding the controller, and a Sky root for the stars and
            // links.
            var controller = LevelFrame();
            var manager = new GameObject("EulerianPath").AddComponent<EulerianPathManager>();
            manager.controller = controller;
            var sky = new GameObject("Sky").transform;
            // Two sprites shared by every star.
            Sprite selected = Art("star-selected"), deselected = Art("star");

            var stars = new EulerianPathStar[graph.Stars.Length];
            for (int i = 0; i < stars.Length; i++)
            {
                // Each star is named after its letter, such as Star A, and placed at its place
                // with a 60 by 60 collider.
                var star = Make("Star " + graph.Stars[i], sky, graph.Places[i], typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(EulerianPathStar));
                star.GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
                stars[i] = star.GetComponent<EulerianPathStar>();
                stars[i].manager = manager;
                stars[i].starSelected = selected;
                stars[i].starDeselected = deselected;
            }
            foreach (var name in graph.Links)
            {
                var link = Make("Link " + name, sky, typeof(EulerianPathLink), typeof(OpenPath)).GetComponent<EulerianPathLink>();
                // A link's two letters are looked up in Stars: for AB, index 0 and index 1 pick
                // the first two stars.
                link.stars = new[] { stars[Array.IndexOf(graph.Stars, name.Substring(0, 1))], stars[Array.IndexOf(graph.Stars, name.Substring(1, 1))] };
            }
            // Only graphs whose name ends in Tutorial get a clicking hint.
            if (!graph.Name.EndsWith("Tutorial"))
                return;
            var hint = Make("ClickingHint", null, typeof(SpriteRenderer), typeof(ClickingPathHint)).GetComponent<ClickingPathHint>();
            hint.beforeDraggingSprite = Art("hand");
            hint.checkpointSprite = Art("hand-tap");
            hint.draggingSprite = Art("hand-pressed");
            hint.afterDraggingSprite = Art("hand-released");
            // The checkpoints follow Path letter by letter, so AquariusTutorial's ABC gives stars
            // A, B and C in that order.
            hint.checkpoints = Array.ConvertAll(graph.Path.ToCharArray(), c => stars[Array.IndexOf(graph.Stars, c.ToString())].gameObject);
            manager.tutorialHint = hint;
        }

        // ---- electric chain and square pieces ----

        /// <summary>Exits (up, right, down, left) of each tile when the whole chain is lit, the
        /// power tile first: a snake through two rows of three.</summary>
        public static readonly bool[][,] ChainExits =
        {
            new[,] { { false, true, false, false }, { false, true, false, true }, { false, false, true, true } },
            new[,] { { false, true, false, false }, { false, true, false, true }, { true, false, false, true } },
        };

        static void ElectricChain()
        {
            var controller = LevelFrame();
            var manager = new GameObject("ElectricChain").AddComponent<ElectricChainManager>();
            manager.controller = controller;
            var board = Make("Board", ui, typeof(RectTransform)).transform;
            Sprite on = Art("light-on"), off = Art("light-off");
            // ChainExits is indexed [row][column, exit], with exits in the order up, right, down,
            // left. The power tile (0, 0) has only right. Tile (0, 2) has down and left, joining
            // (0, 1) to (1, 2), and the path runs back along row 1 to (1, 0), which has only
            // right.
            manager.puzzlePieces = new MultiDimensionalButton[ChainExits.Length];
            for (int row = 0; row < ChainExits.Length; row++)
            {
                manager.puzzlePieces[row] = new MultiDimensionalButton { buttonArray = new Button[3] };
                for (int col = 0; col < 3; col++)
                {
                    var button = MakeButton("Tile" + row + col, board, null);
                    // Tiles are 100 apart: columns at x -100, 0 and 100, rows at y 50 and -50.
                    button.transform.position = new Vector3(-100 + 100 * col, 50 - 100 * row);
                    // button is declared inside the loop, so each listener passes its own tile.
                    button.onClick.AddListener(() => manager.OnPuzzlePieceChanges(button));
                    var tile = Add<ButtonManager>(button.gameObject);
                    tile.button = button;
                    // Only the top-left tile, where the snake starts, is the power tile.
                    tile.isPower = row == 0 && col == 0;
                    tile.lightOn = on;
                    tile.lightOff = off;
                    // The tile's four exits are copied from the table in the same order.
                    for (int exit = 0; exit < 4; exit++)
                        tile.exits[exit] = ChainExits[row][col, exit];
                    manager.puzzlePieces[row].buttonArray[col] = button;
                }
            }
        }

        static void SquarePuzzle()
        {
            var controller = LevelFrame();
            var manager = new GameObject("SquarePuzzle").AddComponent<SquarePuzzleManager>();
            manager.controller = controller;
            var board = Make("Board", ui, typeof(RectTransform)).transform;
            // Four pieces in a 2 by 2 grid, at column i % 2 and row i / 2: piece 0 sits at (-50,
            // 50) and piece 3 at (50, -50).
            manager.puzzlePieces = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                var piece = MakeButton("Piece" + i, board, null);
                piece.image.sprite = Art("square-piece" + i);
                piece.transform.position = new Vector3(-50 + 100 * (i % 2), 50 - 100 * (i / 2));
                // piece is declared inside the loop, so each listener reports its own piece.
                piece.onClick.AddListener(() => manager.OnPuzzlePieceChanges(piece));
                manager.puzzlePieces[i] = piece;
            }
        }
    }
}
