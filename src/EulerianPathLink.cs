/*
 * Draws one link between two stars as a line and tracks whether the player has used it. Start
 * builds the line renderer, fills the OpenPath waypoints with both stars, and registers the link
 * with both stars and, through the first star, with the manager.
 */
using TORBEBEX;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using UnityEngine;

public class EulerianPathLink : MonoBehaviour
{
    public EulerianPathStar[] stars = new EulerianPathStar[2];

    public Color colorSelected = Color.yellow;
    public Color colorNotSelected = Color.cyan;

    public Material lineMaterial;

    const float lineSelectedWidthMultiplier = 40.0f;
    const float lineNotSelectedWidthMultiplier = 16.0f;

    LineRenderer lineRenderer;

    public EulerianPathStar GetOtherStar(EulerianPathStar firstStar)
    {
        // Returns stars[0] for any star that isn't stars[0], including one that is not on this
        // link.
        return stars[0] == firstStar ? stars[1] : stars[0];
    }

    public bool IsSelected()
    {
        // Selection is stored only as the line width, so this compares against the exact value
        // SetSelected writes.
        return lineRenderer.widthMultiplier == lineSelectedWidthMultiplier;
    }

    public void SetSelected(bool isSelected)
    {
        var gradient = new Gradient();
        var endColor = isSelected ? colorSelected : colorNotSelected;
        // Keys at 0.6 and 1.0 keep the first 60 percent of the line in the selected color;
        // unselected links then blend to colorNotSelected at the far end.
        gradient.colorKeys = new GradientColorKey[]{new GradientColorKey(colorSelected, 0.6f), new GradientColorKey(endColor, 1.0f),};
        lineRenderer.colorGradient = gradient;
        lineRenderer.widthMultiplier = isSelected ? lineSelectedWidthMultiplier : lineNotSelectedWidthMultiplier;
    }

    void Start()
    {
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.material = lineMaterial;
        lineRenderer.positionCount = 2;
        Vector3[] initLinePositions = new Vector3[] { stars[0].transform.position, stars[1].transform.position };
        lineRenderer.SetPositions(initLinePositions);
        SetSelected(false);

        OpenPath path = GetComponent<OpenPath>();
        path.Waypoints = new List<Transform>() { stars[0].transform, stars[1].transform };
        path.Init();

        stars[0].AddLink(this);
        stars[1].AddLink(this);
        stars[0].manager.AddLink(this);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f, 1.0f, 0, 0.4f);
        Gizmos.DrawLine(stars[0].transform.position, stars[1].transform.position);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(stars[0].transform.position, stars[1].transform.position);
    }
}
