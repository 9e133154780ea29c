/*
 * A clickable star that forwards mouse presses to its manager and keeps a map from each neighbor
 * to the link joining them. Start caches the renderer, shows the unselected sprite and registers
 * the star with the manager.
 */
using TORBEBEX;
using System.Collections.Generic;
using UnityEngine;

public class EulerianPathStar : MonoBehaviour
{
    // Link with each neighbor
    Dictionary<EulerianPathStar, EulerianPathLink> links = new Dictionary<EulerianPathStar, EulerianPathLink>();
    private SpriteRenderer spriteRenderer;

    public EulerianPathManager manager;

    public Sprite starSelected;
    public Sprite starDeselected;

    public void AddLink(EulerianPathLink link)
    {
        // Dictionary.Add throws if two links join this star to the same neighbor.
        links.Add(link.GetOtherStar(this), link);
    }

    public EulerianPathLink GetLink(EulerianPathStar otherStar)
    {
        EulerianPathLink link;
        links.TryGetValue(otherStar, out link);
        return link;
    }


    public void SetSelected(bool isSelected)
    {
        spriteRenderer.sprite = isSelected ? starSelected : starDeselected;
    }

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        SetSelected(false);
        manager.AddStar(this);
    }

    void OnMouseDown()
    {
        manager.OnStarClick(this);
    }
}
