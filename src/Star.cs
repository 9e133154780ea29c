using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A draggable star in the untangle puzzle; it is winning when none of its lines is crossed.
/// </summary>
public class Star : MonoBehaviour
{
    public class Edge
    {
        // neighbor
        public Star otherStar;
        // line renderer object, should be shared between two stars
        public LineRenderer renderer;
        // 0 if it is first star, 1 if it is second star
        public int position;
        // true if some other edge intersects with this edge
        public bool isIntersected;

        /// <summary>
        /// The renderer is shared with the neighbor's matching edge, whose position index is the
        /// other end.
        /// </summary>
        public Edge(Star otherStar, LineRenderer renderer, int position) {
            this.otherStar = otherStar;
            this.renderer = renderer;
            this.position = position;
            this.isIntersected = false;
        }

        /// <summary>
        /// Crossed lines are drawn much wider, 20 against 3, to show the player which ones to fix.
        /// </summary>
        public void MarkIntersection(bool intersection) {
            this.isIntersected = intersection;
            this.renderer.widthMultiplier = intersection ? lineIntersect : lineNotIntersect;
        }
    }

    // Line width when two lines are intersecting
    public const float lineIntersect = 20.0f;
    // Line width when two lines are not intersecting
    public const float lineNotIntersect = 3.0f;

    public ConstellationManager manager;


    // Neighbors that should have lines attached
    public List<Star> neighbors;
    // Edges that are attached to this star
    [HideInInspector]
    public List<Edge> edges = new List<Edge>();

    private CircleCollider2D collider;
    private ParticleSystem particles;
    private DraggableObject draggableObject;
    private bool isWinning;
    private Vector3 initialPosition;

    void Awake()
    {
        collider = GetComponent<CircleCollider2D>();
        particles = GetComponent<ParticleSystem>();
        draggableObject = GetComponent<DraggableObject>();
    }

    void Start()
    {
        initialPosition = transform.position;
    }

    void OnEnable()
    {
        draggableObject.onPicked += OnPicked;
        draggableObject.onDragged += OnDragged;
        draggableObject.onDropped += OnDropped;
    }


    void OnDisable()
    {
        draggableObject.onPicked -= OnPicked;
        draggableObject.onDragged -= OnDragged;
        draggableObject.onDropped -= OnDropped;
    }

    void OnPicked()
    {
        manager.OnStarPicked(this);
    }

    void OnDragged(Vector3 from, Vector3 to)
    {
        // Update all lines as well
        foreach(var edge in edges)
        {
            // Only this star's end of each shared line moves; the neighbor's end stays.
            edge.renderer.SetPosition(edge.position, transform.position);
        }
    }

    void OnDropped()
    {
        manager.OnStarDropped();
    }

    /*
     * Helper functions
     */

    public Bounds bounds
    {
        get
        {
            return collider.bounds;
        }
    }

    // Returns true if this star is in a winning position
    public bool IsWinning()
    {
        return isWinning;
    }

    // Check if this star is in a winning condition
    public void CheckWinning()
    {
        isWinning = true;
        foreach(var edge in edges)
        {
            if (edge.isIntersected)
            {
                isWinning = false;
                break;
            }
        }
    }

    public void Replay()
    {
        // Drag state is reset and dragging turned back on, since a win turns dragging off.
        draggableObject.MoveToTargetPosition(false);
        draggableObject.enabled = true;
        var source = transform.position;
        transform.position = initialPosition;
        // Lines follow the move back to the start position the same way they follow a drag.
        OnDragged(source, transform.position);
        gameObject.SetActive(true);
        foreach (Edge edge in edges)
        {
            // Lines hidden when this star was destroyed are shown again.
            edge.renderer.enabled = true;
        }
        particles.gameObject.SetActive(true);
        CheckWinning();
    }

    public void Destroy()
    {
        if (manager.explosion)
        {
            GameObject explosion = Instantiate(manager.explosion.gameObject, transform.position, transform.rotation) as GameObject;
            // The effect lives for its duration plus the particle lifetime, so the last particles
            // can fade before it goes.
            DestroyObject(explosion, manager.explosion.main.duration + manager.explosion.main.startLifetime.constant);
        }
        gameObject.SetActive(false);
        foreach (Edge edge in edges)
        {
            // Hidden lines are skipped by the crossing test, so a destroyed star's links can no
            // longer block a win.
            edge.renderer.enabled = false;
        }
        particles.gameObject.SetActive(false);
        CheckWinning();
    }
}
