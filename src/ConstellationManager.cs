/*
 * Runs the untangling puzzle: generated stars are joined by line renderers, and the level is won
 * when no two lines cross. Start builds the lines and checks crossings, Update repeats the check
 * on every frame while a star is held, and each check refreshes the stars' winning flags and the
 * cached win state. Drag events arrive through OnStarPicked and OnStarDropped, which also feed the
 * tutorial, and the drop decides the win; Replay, hooked to the controller, resets stars, bombs
 * and tutorial.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class ConstellationManager : MonoBehaviour
{
    public BasicLevelInterface controller;

    public ConstellationTutorialTracker tutorial;

    // material for Line Renderer
    public Material lineMaterial;

    // line sceme from Yellow to Red with starLine
    public Color lineEndsColor = Color.yellow, lineCenterColor = Color.red;

    public ParticleSystem explosion;

    [HideInInspector]
    public List<Bomb> bombs = new List<Bomb>();

    [HideInInspector]
    public List<Star> stars = new List<Star>();

    [HideInInspector]
    public ConstellationGenerator.LevelInfo levelInfo;

    // true while player is dragging a star
    private bool isDraggingStar;

    // true if all stars are at the correct place
    private bool isWin;

    public void AddBomb(Bomb bomb)
    {
        // Registers a bomb for Replay and the tutorial, and points the bomb back at this manager.
        bombs.Add(bomb);
        bomb.manager = this;
    }

    // Begin tracking
    public void OnStarPicked(Star star)
    {
        isDraggingStar = true;
        tutorial.OnObjectPicked(star.gameObject);
    }

    // Called by a star when the star is dropped
    public void OnStarDropped()
    {
        isDraggingStar = false;
        bool tutorialStillActive = tutorial.OnObjectDropped();
        // isWin was last set by UpdateIntersection during the drag; if the layout wins but the
        // tutorial reports that the drop missed its target, the tutorial is shut down before the
        // win is reported.
        if (isWin)
        {
            if (!tutorialStillActive)
            {
                tutorial.Deactivate();
            }
            OnWin();
        }
    }

    void Awake()
    {
        tutorial = GetComponent<ConstellationTutorialTracker>();
        controller.onReplayEvent += Replay;
    }

    // Initialize stars by reading from generator
    void Start()
    {
        ConstellationGenerator generator = GetComponent<ConstellationGenerator>();
        if (generator == null)
        {
            Debug.LogError("No ConstellationGenerator component");
            return;
        }
        levelInfo = generator.GetLevel(LevelParams.Instance().levelIndex);
        stars = generator.GenerateStars(levelInfo);
        isWin = false;
        // Create lines
        int counter = 0;
        foreach (Star star in stars)
        {
            foreach (Star neighbor in star.neighbors)
            {
                // Draws each pair once, from the star whose name sorts first; that star's end is
                // point 0 of the line and the neighbor's end is point 1, the indices Star uses to
                // move the ends during a drag.
                if (star.name.CompareTo(neighbor.name) >= 0)
                {
                    continue;
                }
                LineRenderer line = DrawLine(star.transform.position, neighbor.transform.position);
                line.name = "Line" + (counter++);
                star.edges.Add(new Star.Edge(neighbor, line, 0));
                neighbor.edges.Add(new Star.Edge(star, line, 1));
            }
        }

        // Update intersecting line
        UpdateIntersection();
    }

    void Update()
    {
        if (isDraggingStar)
        {
            UpdateIntersection();
        }
    }

    // Handle drawing lines
    private LineRenderer DrawLine(Vector3 fromPos, Vector3 toPos)
    {
        GameObject newGameObject = new GameObject();//Create the GameObject
        LineRenderer lineRenderer = newGameObject.AddComponent<LineRenderer>(); //Add the LineRenderer
        lineRenderer.useWorldSpace = false;
        lineRenderer.material = lineMaterial;

        // Create gradient
        float alpha = 1.0f;
        Gradient gradient = new Gradient();
        gradient.SetKeys(
            new GradientColorKey[]
            {
                new GradientColorKey(lineEndsColor, 0.0f),
                new GradientColorKey(lineCenterColor, 1.0f)
            },
            new GradientAlphaKey[] {
                new GradientAlphaKey(alpha, 0.0f),
                new GradientAlphaKey(alpha, 1.0f)
            }
        );

        lineRenderer.colorGradient = gradient;

        // Initialize points
        lineRenderer.SetPositions(new Vector3[2] { fromPos, toPos });

        return lineRenderer;
    }

    void OnEnable()
    {
    }

    // Returns if game is won
    public bool IsWin()
    {
        bool win = true;
        foreach (Star star in stars)
        {
            win &= star.IsWinning();
        }
        return win;
    }

    // Update win for each star
    private void updateWin()
    {
        // Star flags are refreshed first, since IsWin reads only the cached flags.
        foreach (Star star in stars)
        {
            star.CheckWinning();
        }

        isWin = IsWin();
    }

    // Updates intersection
    public void UpdateIntersection()
    {
        // Clear previous stat
        foreach(Star star in stars)
        {
            // Every edge is reset to thin first, so lines that stopped crossing lose their
            // highlight; only the crossings found below set it again.
            for (int edgeIx = 0, n = star.edges.Count; edgeIx < n; edgeIx++)
            {
                star.edges[edgeIx].MarkIntersection(false);
            }
        }

        foreach (Star star in stars)
        {
            foreach (Star otherStar in stars)
            {
                if (otherStar == star)
                {
                    continue;
                }
                for (int edgeIx = 0, n = star.edges.Count; edgeIx < n; edgeIx++)
                {
                    var edge = star.edges[edgeIx];
                    // Skips the edge joining star to otherStar, and lines that were hidden when a
                    // star was destroyed.
                    if (edge.otherStar == otherStar || !edge.renderer.enabled)
                    {
                        continue;
                    }
                    for (int otherEdgeIx = 0, otherN = otherStar.edges.Count; otherEdgeIx < otherN; otherEdgeIx++)
                    {
                        var otherEdge = otherStar.edges[otherEdgeIx];
                        // Edges that share an endpoint with the first edge are skipped, so lines
                        // meeting at a common star never count as crossing; each crossing pair is
                        // found twice, once from each side, which only marks it again.
                        if (otherEdge.otherStar == star || otherEdge.otherStar == edge.otherStar || !otherEdge.renderer.enabled)  
                        {
                            continue;
                        }
                        if (IsIntersectLine(edge.renderer.GetPosition(0), edge.renderer.GetPosition(1),
                                            otherEdge.renderer.GetPosition(0), otherEdge.renderer.GetPosition(1)))
                        {
                            edge.MarkIntersection(true);
                            otherEdge.MarkIntersection(true);
                        }
                    }
                }
            }
        }

        updateWin();
    }

    private void Replay()
    {
        isDraggingStar = false;
        isWin = false;
        // Stars go back first so their lines are in place before crossings are recomputed.
        foreach(Star star in stars)
        {
            star.Replay();
        }
        UpdateIntersection();
        foreach(Bomb bomb in bombs)
        {
            bomb.Replay();
        }
        tutorial.Reset();
    }

    public void OnWin()
    {
        foreach (Star star in stars)
        {
            star.GetComponent<DraggableObject>().enabled = false;
        }
        controller.Win();
    }

    /*
     * Helper functions
     */

    // cross multiplication
    private static float GetArea(Vector3 a, Vector3 b, Vector3 c)
    {
        // Twice the signed area of triangle abc: positive when c lies counterclockwise of the
        // direction from a to b, negative when clockwise, and zero when collinear.
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    // Check if line [a, b] and [c, d] intersects
    private static bool IsIntersectLine(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        // If for one axis, smaller of a and b it larger than smaller of c and d
        // then there are no intersection.
        if (!IsIntersectLineHelper(a.x, b.x, c.x, d.x) || !IsIntersectLineHelper(a.y, b.y, c.y, d.y))
        {
            // Segments whose boxes miss on either axis can't cross; past that, each segment's ends
            // must lie on opposite sides of the other's line, or on it. For a(0,0) b(2,2) c(0,2)
            // d(2,0) both products are -16, which is at most 0, so the segments cross.
            return false;
        }
        // Else, there are possibly intersection
        return GetArea(a, b, c) * GetArea(a, b, d) <= 0
            && GetArea(c, d, a) * GetArea(c, d, b) <= 0;
    }

    // Helper function for each of the axis
    private static bool IsIntersectLineHelper(float a, float b, float c, float d)
    {
        if (a > b)
        {
            Swap(ref a, ref b);
        }
        if (c > d)
        {
            Swap(ref c, ref d);
        }
        // Sorts each interval, then the two overlap when the larger low end is at most the smaller
        // high end: [0,2] and [3,5] give 3 > 2, so no overlap, while touching ends do count.
        return Mathf.Max(a, c) <= Mathf.Min(b, d);
    }

    // Swap function
    private static void Swap(ref float a, ref float b)
    {
        float temp = a;
        a = b;
        b = temp;
    }
}
