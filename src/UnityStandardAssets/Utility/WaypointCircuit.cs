using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// The field's AI route: lane-end points for vehicles heading along z (Waypoints) and along x
    /// (WaypointsX), and the closed path through Waypoints.
    /// </summary>
    public class WaypointCircuit : MonoBehaviour
    {
        public Transform[] Waypoints;
        public Transform[] WaypointsX;

        public struct RoutePoint
        {
            public Vector3 position;
            public Vector3 direction;

            public RoutePoint(Vector3 position, Vector3 direction)
            {
                this.position = position;
                this.direction = direction;
            }
        }

        /// <summary>
        /// The point that far along the closed path, and the path's direction there; distances
        /// past the path's length go round again.
        /// </summary>
        public RoutePoint GetRoutePoint(float dist)
        {
            float length = 0;
            for (int i = 0; i < Waypoints.Length; i++)
            {
                length += Vector3.Distance(Waypoints[i].position, Waypoints[(i + 1) % Waypoints.Length].position);
            }
            if (length > 0)
            {
                dist = dist % length;
                if (dist < 0)
                {
                    dist += length;
                }
            }

            for (int i = 0; i < Waypoints.Length; i++)
            {
                Vector3 a = Waypoints[i].position;
                Vector3 b = Waypoints[(i + 1) % Waypoints.Length].position;
                float segment = Vector3.Distance(a, b);
                if (dist <= segment && segment > 0)
                {
                    return new RoutePoint(Vector3.Lerp(a, b, dist / segment), (b - a).normalized);
                }
                dist -= segment;
            }
            return new RoutePoint(Waypoints[0].position, Vector3.zero);
        }
    }
}
