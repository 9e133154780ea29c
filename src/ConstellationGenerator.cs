/*
 * Builds the hand-made levels of a puzzle where stars joined by lines are moved until no lines
 * cross. GetLevel turns a level index into a LevelInfo: star positions and scales, edges given as
 * star indices, an optional list of tutorial moves and optional bomb settings. GenerateStars turns
 * that description into scene objects under parentTransform. Each private Generate method returns
 * a fresh list, so callers may change it freely. GetLevel runs first, and GenerateStars expects a
 * ConstellationManager on the same GameObject, which is given to every star and receives the bomb.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConstellationGenerator : MonoBehaviour
{
    public Star starPrefab;
	public Bomb bombPrefab;
    public Transform parentTransform;

    /// <summary>
    /// Shared by the first step of the level 0 and level 1 tutorials.
    /// </summary>
    const string IntroMessage = "Some lines intersect. To fix this, move the Star as shown.";

    /// <summary>
    /// Smallest collider radius a star may have after its scale is applied, so small stars can
    /// still be grabbed.
    /// </summary>
    public float minStarColliderRadius = 40;

    /// <summary>
    /// Levels run from 0 to 9. Only levels 0 to 2 get a tutorial, and only levels with bombPower
    /// above zero get a bomb.
    /// </summary>
    public LevelInfo GetLevel(int levelIndex)
    {
        var level = new LevelInfo();
        // Default bomb spot, relative to parentTransform. bombPower stays 0 unless a case sets it,
        // so most layouts without a bomb never use this position.
        level.bombPosition = new Vector2(0, -500);

        switch (levelIndex)
        {
            
            case 0:
                level.stars = GenerateKite();
                level.tutorial = GenerateKiteTutorial();
                break;
            
            case 1:
                level.stars = GeneratePentagon();
                level.tutorial = GeneratePentagonTutorial();
                break;

            case 2:
                level.stars = GenerateK33();
                level.tutorial = GenerateK33Tutorial();
                level.bombPosition = new Vector2(0, -250);
                level.bombPower = 1;
                break;

            case 3:
                level.stars = GenerateHexagon1();
                break;

            case 4:
                level.stars = GenerateWheel2();
                level.bombPower = 1;
                break;

            case 5:
                level.stars = GenerateHexagon2();
                break;

            case 6:
                level.stars = GenerateWheel();
                level.bombPower = 1;
                break;

            case 7:
                level.stars = GenerateHexStar();
                level.bombPower = 1;
                level.bombPosition = new Vector2(0, -400);
                break;

            case 8:
                level.stars = GenerateCobweb();
                level.bombPower = 2;
                level.bombPosition = new Vector2(0, -450);
                break;

            case 9:
                level.stars = GenerateShield();
                level.bombPower = 2;
                level.bombPosition = new Vector2(0, -350);
                break;

            default:
                // Any index outside 0 to 9, negative ones included, gives null rather than a
                // level, so callers must check for it.
                return null;   
        }

        
        return level;
    }

    /// <summary>
    /// Instantiates one Star per StarInfo in list order, so the star at index i is named Star_i and
    /// matches the indices used in connectsTo. Then it links neighbors and adds the bomb if there
    /// is one.
    /// </summary>
    public List<Star> GenerateStars(LevelInfo level)
    {
        List<Star> stars = new List<Star>();
        ConstellationManager manager = GetComponent<ConstellationManager>();

        for (int i = 0, n = level.stars.Count; i < n; i++)
        {
            var sInfo = level.stars[i];

            // Star positions are offsets from parentTransform's world position.
            var starObject = Instantiate(starPrefab, parentTransform.position + (Vector3) sInfo.position, Quaternion.identity, parent: parentTransform);
            starObject.name = "Star_" + i;

            starObject.transform.localScale = new Vector3(sInfo.scale, sInfo.scale, sInfo.scale);
            starObject.manager = manager;

            var coll2d = starObject.GetComponent<CircleCollider2D>();
            // Only the x scale is checked. Example: a radius of 5 at scale 4 spans 20, which is
            // below 40, so the radius becomes 40 / 4 = 10 and now spans 40.
            if (coll2d.radius * coll2d.transform.localScale.x < minStarColliderRadius)
            {
                coll2d.radius = minStarColliderRadius / coll2d.transform.localScale.x;
            }

            stars.Add(starObject);
        }

        // Edges are linked in a second pass because an entry in connectsTo may point to a star
        // with a higher index, which does not exist until the first loop ends.
        for (int i = 0, n = level.stars.Count; i < n; i++)
        {
            var sInfo = level.stars[i];

            // Both ends get the link, so a layout needs to list each edge on one side only. An
            // index outside the list throws here.
            foreach (var conn in sInfo.connectsTo)
            {
                stars[i].neighbors.Add(stars[conn]);
                stars[conn].neighbors.Add(stars[i]);
            }
        }

		// bombPower is only compared with zero here. When it is positive, one bomb is made at
		// bombPosition and registered with the manager.
		if (level.bombPower > 0) {
			var bomb = Instantiate (bombPrefab, parentTransform.position + (Vector3)level.bombPosition, Quaternion.identity, parentTransform);
			bomb.name = "Bomb_0";
			manager.AddBomb (bomb);
		}

        return stars;
    }

    /// <summary>
    /// Plain description of one star. connectsTo holds indices into the same level's star list.
    /// </summary>
    public class StarInfo
    {
        public Vector2 position;
        public float scale;
        public List<int> connectsTo = new List<int>();

        public StarInfo (Vector2 position, float scale = 1)
        {
            this.position = position;
            this.scale = scale;
        }

        public StarInfo (Vector2 position, List<int> connectsTo, float scale = 1)
            : this(position, scale)
        {
            // Keeps the list object that was passed in rather than a copy.
            this.connectsTo = connectsTo;
        }

    }

    /// <summary>
    /// One tutorial step: which star to move, the circle it should end up in, and the texts to
    /// show. starIndex defaults to -1.
    /// </summary>
    public class TutorialMove
    {
        public int starIndex = -1;
        public Vector2 moveToCenter;
        public float moveToRadius;
        public string messageBefore;
        public string messageAfter;
    }

    public class LevelInfo
    {
        public List<StarInfo> stars;
        public List<TutorialMove> tutorial;
        public int bombPower = 0;
        public Vector2 bombPosition;

        /// <summary>
        /// True only when a tutorial list was set, which GetLevel does for levels 0 to 2.
        /// </summary>
        public bool IsTutorial { get { return tutorial != null; } }
    }

    /// <summary>
    /// Five positions around a pentagon, from the top going clockwise, with no edges yet.
    /// </summary>
    private List<StarInfo> GeneratePentagonStub()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(0, 350), 7));
        stars.Add(new StarInfo(new Vector2(250, 150), 6));
        stars.Add(new StarInfo(new Vector2(200, -150), 7));
        stars.Add(new StarInfo(new Vector2(-200, -150), 4));
        stars.Add(new StarInfo(new Vector2(-250, 150), 8));

        return stars;
    }

    /// <summary>
    /// Six hexagon positions, from the top going clockwise, with no edges yet.
    /// </summary>
    private List<StarInfo> GenerateHexagonStub()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(0, 350), 7));
        stars.Add(new StarInfo(new Vector2(200, 200), 6));
        stars.Add(new StarInfo(new Vector2(200, -50), 7));
        stars.Add(new StarInfo(new Vector2(0, -200), 7));
        stars.Add(new StarInfo(new Vector2(-200, -50), 4));
        stars.Add(new StarInfo(new Vector2(-200, 200), 8));

        return stars;
    }

    private List<StarInfo> GeneratePentagon()
    {
        var stars = GeneratePentagonStub();

        for (int i = 0, n = stars.Count; i < n; i++)
        {
            // With n = 5, i + 3 is the same as i - 2, so each star joins the two stars not next to
            // it. Star 0 gets 2 and 3, star 1 gets 3 and 4, which draws a pentagram.
            stars[i].connectsTo.Add((i + 2) % n);
            stars[i].connectsTo.Add((i + 3) % n);
        }

        return stars;
    }

    private List<TutorialMove> GeneratePentagonTutorial()
    {
        var moves = new List<TutorialMove>();

        var move1 = new TutorialMove();
        // Star 0 at (0, 350) is meant to move into the circle of radius 100 around (0, -150),
        // below the rest.
        move1.starIndex = 0;
        move1.moveToCenter = new Vector2(0, -150);
        move1.moveToRadius = 100;
        move1.messageBefore = IntroMessage;
        moves.Add(move1);

        var move2 = new TutorialMove();
        move2.starIndex = 1;
        move2.moveToCenter = new Vector2(-225, 0);
        move2.moveToRadius = 100;
        move2.messageBefore = "Well done! Now move another Star to untangle all the lines.";
        moves.Add(move2);

        return moves;
    }

    private List<StarInfo> GenerateK33()
    {
        var stars = new List<StarInfo>
        {
            new StarInfo(new Vector2(-200, 300), 7),
            new StarInfo(new Vector2(0, 300), 6),
            new StarInfo(new Vector2(200, 300), 7),
            new StarInfo(new Vector2(-200, -100), 4),
            new StarInfo(new Vector2(0, -100), 8),
            new StarInfo(new Vector2(200, -100), 8),
        };

        // Joins each of the top three stars (0 to 2) to each of the bottom three (3 to 5), giving
        // 9 edges. This is the graph K3,3, which cannot be drawn without a crossing, as the
        // tutorial text says.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 3; j < 6; j++)
            {
                stars[i].connectsTo.Add(j);
            }
        }

        return stars;
    }

    private List<TutorialMove> GenerateK33Tutorial()
    {
        var moves = new List<TutorialMove>();

        var move1 = new TutorialMove();
        // This first step names no star. It comes with the bomb message, and its circle is
        // centered on star 0's position (-200, 300).
        move1.starIndex = -1;
        move1.moveToCenter = new Vector2(-200, 300);
        move1.moveToRadius = 100;
        move1.messageBefore = "This constellation is impossible to untangle. Use the Bomb to remove one Star.";
        moves.Add(move1);

        var move2 = new TutorialMove();
        move2.starIndex = 1;
        move2.moveToCenter = new Vector2(100, -250);
        move2.moveToRadius = 100;
        move2.messageBefore = "Well done! Now move another Star to untangle the lines.";
        moves.Add(move2);

        return moves;
    }


    private List<StarInfo> GenerateHexagon1()
    {
        var stars = GenerateHexagonStub();

        // A six-star ring (i + 1) plus chords that skip one star (i + 2). Star 0 gets 1 and 2, and
        // star 5 gets 0 and 1.
        for (int i = 0, n = stars.Count; i < n; i++)
        {
            stars[i].connectsTo.Add((i + 1) % n);
            stars[i].connectsTo.Add((i + 2) % n);
        }

        return stars;
    }

    /// <summary>
    /// Edges are listed by hand, and each star lists only higher indices. Star 8 lists none because
    /// earlier stars already reach it.
    /// </summary>
    private List<StarInfo> GenerateCobweb()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(-166, 365), new List<int> { 1, 4, 5, 6, 7, 8 }, 8));
        stars.Add(new StarInfo(new Vector2(272, 251), new List<int> { 4, 6 }, 7));
        stars.Add(new StarInfo(new Vector2(314, 126), new List<int> { 3, 7, 8 }, 8));
        stars.Add(new StarInfo(new Vector2(311, -5), new List<int> { 6, 7, 8 }, 7));
        stars.Add(new StarInfo(new Vector2(253, -142), new List<int> { 5, 6, 8 }, 7));
        stars.Add(new StarInfo(new Vector2(128, -279),new List<int> { 8 }, 4));
        stars.Add(new StarInfo(new Vector2(-40, -295), new List<int> { 7 }, 6));
        stars.Add(new StarInfo(new Vector2(-221, -225),new List<int> { 8 }, 8));
        stars.Add(new StarInfo(new Vector2(-285, -94),8));

        return stars;
    }

    private List<StarInfo> GenerateKite()
    {
        var stars = new List<StarInfo>
        {
            new StarInfo(new Vector2(0, 360), 7),
            new StarInfo(new Vector2(200, 150), 6),
            new StarInfo(new Vector2(0, -300), 7),
            new StarInfo(new Vector2(-200, 150), 7)
        };

        // With n = 4, i + 1 and i + 2 together join every pair of stars. Star 0 gets 1 and 2, star
        // 2 gets 3 and 0, and star 3 gets 0 and 1.
        for (int i = 0, n = stars.Count; i < n; i++)
            {
                stars[i].connectsTo.Add((i + 1) % n);
                stars[i].connectsTo.Add((i + 2) % n);
            }

        return stars;
    }

    private List<TutorialMove> GenerateKiteTutorial()
    {
        var moves = new List<TutorialMove>();

        var move1 = new TutorialMove();
        // Star 2 at (0, -300) is to move up into the circle around (0, 255), inside the other
        // three stars.
        move1.starIndex = 2;
        move1.moveToCenter = new Vector2(0, 255);
        move1.moveToRadius = 100;
        move1.messageBefore = IntroMessage;
        moves.Add(move1);

        return moves;
    }



    /// <summary>
    /// Eight stars on a ring with hand-listed edges. Star 7 lists none because stars 0, 4, 5 and 6
    /// already connect to it.
    /// </summary>
    private List<StarInfo> GenerateWheel()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(0, 360), new List<int>{ 1, 3, 4, 5, 7 }, 7));
        stars.Add(new StarInfo(new Vector2(200, 240), new List<int>{ 2, 3, 4 }, 6));
        stars.Add(new StarInfo(new Vector2(280, 0), new List<int>{ 3, 6 }, 7));
        stars.Add(new StarInfo(new Vector2(200, -240), new List<int>{ 4 }, 7));
        stars.Add(new StarInfo(new Vector2(0, -360), new List<int>{ 5, 7 }, 4));
        stars.Add(new StarInfo(new Vector2(-200, -240), new List<int>{ 6, 7 }, 8));
        stars.Add(new StarInfo(new Vector2(-280, 0), new List<int>{ 7}, 7));
        stars.Add(new StarInfo(new Vector2(-200, 240), 7f));

        return stars;
    }

    private List<StarInfo> GenerateHexagon2()
    {
        var stars = GenerateHexagonStub();

        for (int i = 0, n = stars.Count; i < n; i++)
        {
            stars[i].connectsTo.Add((i + 1) % n);
        }

        // Since i < n, i % n is just i. Star 3 gains 0, 1 and 5, and star 4 gains 0, 1 and 2, on
        // top of the ring edges from the loop above.
        for (int i = 0, n = stars.Count; i < n; i++)
        {
            if (i < 2 || i > 4)
            {
                stars[3].connectsTo.Add(i % n);
            }
            if (i < 3 || i > 5)
            {
                stars[4].connectsTo.Add(i % n);
            }
        }

        return stars;
    }

    private List<StarInfo> GenerateHexStar()
    {
        var stars = GenerateHexagonStub();

        // In a ring of six, i + 4 is the same as i - 2, so each outer star joins the three stars
        // not next to it.
        for (int i = 0, n = stars.Count; i < n; i++)
        {
            stars[i].connectsTo.Add((i + 2) % n);
            stars[i].connectsTo.Add((i + 3) % n);
            stars[i].connectsTo.Add((i + 4) % n);
        }

        stars.Add(new StarInfo(new Vector2(-50, 150), 4));
        stars.Add(new StarInfo(new Vector2(75, 75), 4));
        stars.Add(new StarInfo(new Vector2(-50, 0), 4));

        // Adds three inner stars. With j = 5, 7 and 9, star 6 gets 5, 0, 2, 3, star 7 gets 1, 2,
        // 4, 5, and star 8 gets 3, 4, 0, 1. Each joins two opposite pairs of neighboring outer
        // stars, and the inner stars are not joined to each other.
        for (int i = 6, j = 5; i < 9; i++, j += 2)
        {
            stars[i].connectsTo.Add((j) % 6);
            stars[i].connectsTo.Add((j + 1) % 6);
            stars[i].connectsTo.Add((j + 3) % 6);
            stars[i].connectsTo.Add((j + 4) % 6);
        }

        return stars;
    }

    /// <summary>
    /// Same ring positions and scales as GenerateWheel, but with a different set of edges.
    /// </summary>
    private List<StarInfo> GenerateWheel2()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(0, 360), new List<int>{ 1, 4, 5, 7 }, 7));
        stars.Add(new StarInfo(new Vector2(200, 240), new List<int>{ 2, 3, 4, 7 }, 6));
        stars.Add(new StarInfo(new Vector2(280, 0), new List<int>{ 3, 6 }, 7));
        stars.Add(new StarInfo(new Vector2(200, -240), new List<int>{ 4, 5 }, 7));
        stars.Add(new StarInfo(new Vector2(0, -360), new List<int>{ 5 }, 4));
        stars.Add(new StarInfo(new Vector2(-200, -240), new List<int>{ 6, 7 }, 8));
        stars.Add(new StarInfo(new Vector2(-280, 0), new List<int>{ 7 }, 7));
        stars.Add(new StarInfo(new Vector2(-200, 240), 7f));

        return stars;
    }

    /// <summary>
    /// Stars 0 to 5 form a left column, top to bottom, and stars 6 to 11 mirror them at positive x.
    /// </summary>
    private List<StarInfo> GenerateShield()
    {
        var stars = new List<StarInfo>();

        stars.Add(new StarInfo(new Vector2(-180, 200), 5));
        stars.Add(new StarInfo(new Vector2(-200, 120), 4));
        stars.Add(new StarInfo(new Vector2(-220, 40), 5));
        stars.Add(new StarInfo(new Vector2(-220, -40), 5));
        stars.Add(new StarInfo(new Vector2(-200, -120), 4));
        stars.Add(new StarInfo(new Vector2(-180, -200), 6));
        stars.Add(new StarInfo(new Vector2(180, 200), 5));
        stars.Add(new StarInfo(new Vector2(200, 120), 4));
        stars.Add(new StarInfo(new Vector2(220, 40), 5));
        stars.Add(new StarInfo(new Vector2(220, -40), 5));
        stars.Add(new StarInfo(new Vector2(200, -120), 4));
        stars.Add(new StarInfo(new Vector2(180, -200), 6));

        // For the top three left stars, the links inside the left column. Row i belongs to star i.
        var left = new List<List<int>> {
            new List<int> {3}, new List<int> {3, 4}, new List<int> {4, 5}
        };
        // For the top three left stars, the links to the right column, written as 0 to 5 and
        // shifted by 6 when added.
        var left2 = new List<List<int>> {
            new List<int> {1, 2, 4}, new List<int> {0, 1, 3, 5}, new List<int> {0, 4}
        };

        for (int i = 0; i < 3; i++)
        {
            // Each left-column edge is copied to the right column. Star 0's link to 3 also makes 6
            // to 9.
            foreach (var conn in left[i])
            {
                stars[i].connectsTo.Add(conn);
                stars[6 + i].connectsTo.Add(6 + conn);
            }

            foreach (var conn in left2[i])
            {
                // Each cross edge is also mirrored top to bottom. Star 0's link to column index 1
                // gives 0 to 7 and 5 to 10, and star 1's link to 5 gives 1 to 11 and 4 to 6.
                stars[i].connectsTo.Add(6 + conn);
                stars[5 - i].connectsTo.Add(11 - conn);
            }
        }

        return stars;
    }

}
