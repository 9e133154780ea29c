using System.Collections.Generic;
using UnityEngine;

namespace TORBEBEX
{
  /// <summary>
  /// A path through its waypoints in order, open at both ends.
  /// </summary>
  public class OpenPath : MonoBehaviour
  {
    public List<Transform> Waypoints = new List<Transform>();
    public List<RoutePoint> RoutePoints = new List<RoutePoint>();

    /// <summary>
    /// Each point heads to the next waypoint; the last keeps the heading it arrived with.
    /// </summary>
    public void Init()
    {
      RoutePoints.Clear();
      for (int i = 0; i < Waypoints.Count; i++)
      {
        Vector3 direction = Vector3.zero;
        if (i + 1 < Waypoints.Count)
          direction = (Waypoints[i + 1].position - Waypoints[i].position).normalized;
        else if (i > 0)
          direction = RoutePoints[i - 1].direction;
        RoutePoints.Add(new RoutePoint(Waypoints[i].position, direction));
      }
    }
  }
}
