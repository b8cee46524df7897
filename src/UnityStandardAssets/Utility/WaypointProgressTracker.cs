/*
 * Builds a sweeping path of points for a car and moves a shared target transform along it. Init
 * picks one of the circuit's two waypoint sets from the car's heading, starts at the nearest
 * waypoint and appends zig-zag points into points2. Update then walks progressNum through that
 * list and eases target toward the current point. CarAIControl, given the same target in Start,
 * drives the car after it and reports vehicleDetected back. Reaching the last point calls the
 * vehicle's StopAI, and OnDrawGizmos draws the built path in the editor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

namespace UnityStandardAssets.Utility
{
    public class WaypointProgressTracker : MonoBehaviour
    {
        [SerializeField] private WaypointCircuit circuit; // A reference to the waypoint-based route we should follow
        [SerializeField] private float lookAheadForTargetOffset = 5f;
        [SerializeField] private float lookAheadForTargetFactor = .1f;
        [SerializeField] private float lookAheadForSpeedOffset = 10f;
        [SerializeField] private float lookAheadForSpeedFactor = .2f;
        [SerializeField] private ProgressStyle progressStyle = ProgressStyle.SmoothAlongRoute;
        [SerializeField] private float pointToPointThreshold = 4; // proximity to waypoint which must be reached to switch target to next waypoint
        public enum ProgressStyle
        {
            SmoothAlongRoute,
            PointToPoint,
        }

        public WaypointCircuit.RoutePoint targetPoint { get; private set; }
        public WaypointCircuit.RoutePoint speedPoint { get; private set; }
        public WaypointCircuit.RoutePoint progressPoint { get; private set; }
        public Transform target;

        private float progressDistance; // The progress round the route.
        private int progressNum; // the current waypoint number.
        private Vector3 lastPosition;
        private float speed;
        private int size;
        Transform[] waypoints;
        public List<Transform> points = new List<Transform>();
        public List<Vector3> points2 = new List<Vector3>();
        Vehicle currentCar;
        public Transform startPoint;

        private float dist = 1f;
        public CarAIControl control;

        /// <summary>
        /// Draws only once Init has filled points2, which also means waypoints is set: a small cube
        /// at the start point, a line per leg, and larger cubes at the first and last waypoints of
        /// the chosen set.
        /// </summary>
        private void OnDrawGizmos(){

            if(points2.Count > 0){
                var previous = points2[0];
                Gizmos.DrawCube(previous, Vector3.one / 2f);
                foreach(var point in points2){
                    Gizmos.DrawLine(previous, point);
                    previous = point;
                }
                
                Gizmos.DrawCube(waypoints[0].position, Vector3.one);
                Gizmos.DrawCube(waypoints[waypoints.Length-1].position, Vector3.one);
            }
        }

        // Use this for initialization
        void Start()
        {
            circuit = GameObject.Find("Waypoints").GetComponent<WaypointCircuit>();
            // The target is handed to control only here, so a target that Init creates after Start
            // has run is not the one control follows.
            control.SetTarget(target);
        }

        public void Init(int s, Vehicle car){
            currentCar = car;
            size = s; 
            points2 = new List<Vector3>();

            if (target == null)
            {
                
                target = new GameObject(name + " Waypoint Target").transform;
            }

            circuit = GameObject.Find("Waypoints").GetComponent<WaypointCircuit>();
            // This is the angle to the identity rotation: between 45 and 135 degrees the car faces
            // mostly along X and the WaypointsX set is used, otherwise Waypoints.
            var angle = Quaternion.Angle(car.gameObject.transform.rotation, Quaternion.Euler(new Vector3(0,0, 0)));
            var alongX = true;
            
            if(angle > 45 && angle < 135){ 
                waypoints=circuit.WaypointsX;
                alongX = true;
            } else {
                waypoints=circuit.Waypoints;
                alongX = false;
            }

            Transform tempStart = null;
            // Only waypoints closer than 1000 units can be chosen, and the nearest one becomes
            // points2[0].
            var minDistance = 1000f;

            foreach(var t in waypoints){
                var d = Vector3.Distance(t.position, car.gameObject.transform.position);
                if(minDistance > d){
                    minDistance = d;
                    tempStart = t;
                }
            }
            startPoint = tempStart;
            points2.Add(tempStart.position);

            float dir = 0;
            Transform start;
            Transform end;

            // The division is integer division, so size 4 gives 48/4 = 12, hence 11 extra points
            // and 12 in total, and size 5 gives 9 - 1 = 8; s must be nonzero.
            int morePoints = Mathf.FloorToInt((48/ size)) - 1;

            if(alongX){ 
                Debug.Log("XSIDE");
                // A start with positive local z steps by -size along world z, otherwise by +size,
                // and start and end are taken from opposite ends of the waypoint array
                // accordingly.
                if(tempStart.localPosition.z > 0){dir = -1f; start = waypoints[0]; end = waypoints[waypoints.Length-1]; } else { dir = 1f; start = waypoints[waypoints.Length-1]; end = waypoints[0];}
                float a = 26f;

                if(tempStart.localPosition.x > 0){ a= -26; } else { a = 26; }
                
                // Even steps move 26 units sideways on X and flip a, and odd steps advance size
                // along Z, so with a = 26, size 4 and dir 1 the points run +26x, +4z, -26x, +4z
                // and so on.
                for(int i = 0; i< morePoints; i = i + 1){
                    Vector3 temp;
                    if (i % 2 == 0){ temp = points2[i] + new Vector3(a, 0, 0); a *= -1;} else {
                        temp = points2[i] + new Vector3(0, 0, dir * size); 
                        // Once a forward step overshoots start by more than half a step along
                        // start's local Z, the point is replaced by end (or end shifted 26 on X)
                        // and a is reset for the next sideways leg.
                        if(start.InverseTransformPoint(temp).z * -dir < -size/2f){
                            
                            if(tempStart.localPosition.x < 0){temp =end.transform.position; a = 26;} else {temp =end.transform.position + new Vector3(26, 0, 0); a = -26;}
                        }
                    }
                    
                    points2.Add(temp);
                }
            } else {if(tempStart.localPosition.x > 0){dir = -1f; start = waypoints[0]; end = waypoints[waypoints.Length-1]; } else { dir = 1f; start = waypoints[waypoints.Length-1]; end = waypoints[0];}
                float a = 26f;

                if(tempStart.localPosition.z > 0){ a = -26; } else { a = 26; }
                
                for(int i = 0; i< morePoints; i = i + 1){
                    Vector3 temp;
                    if (i % 2 == 0){ temp = points2[i] + new Vector3(0, 0, a); a *= -1;} else {
                        temp = points2[i] + new Vector3(dir * size, 0, 0); 
                        if(start.InverseTransformPoint(temp).x * -dir < -size/2f){
                            
                            if(tempStart.localPosition.z < 0){temp =end.transform.position; a = 26;} else {temp =end.transform.position + new Vector3(0, 0, 26); a =  -26;}
                        }
                    }
                    
                    points2.Add(temp);
                }
            }        
            // Index 0 is the waypoint the car already stands at, so following begins at the second
            // point.
            progressNum = 1;

            // Only PointToPoint snaps the target at once; otherwise Update eases it there.
            if(progressStyle == ProgressStyle.PointToPoint){
                target.position = points2[progressNum];
            }

        }

        // Update is called once per frame
        private void Update()
        {
            
            // Within pointToPointThreshold of the current point the index advances, and after the
            // last point StopAI is called and the index wraps to 0.
            var d = points2[progressNum] - transform.position;
            if (d.magnitude < pointToPointThreshold)
            {
                if(progressNum+1>=points2.Count){
                    currentCar.StopAI();
                }
                progressNum = (progressNum + 1) % points2.Count;
            }
                    
            dist = Vector3.Distance(target.position , points2[progressNum]);
            // Mathf.Lerp clamps s to 0..1, so the factor is 1.5 at control.speed 0.7 or below and
            // 0.5 at 1.7 or above; with dist 10 and speed 1.2 the factor is 1 and t is
            // deltaTime/10. Faster cars pull the target quicker, and Vector3.Lerp clamps t, so a
            // very small dist lands it on the point.
            var s = control.speed - 0.7f;
            // While a vehicle ahead is detected, the target is held where it is.
            if(!control.vehicleDetected) { 
                target.position = Vector3.Lerp(target.position, points2[progressNum], Time.deltaTime * (1/(dist * Mathf.Lerp(1.5f, 0.5f, s))));
            }    

            // get our current progress along the route
            progressPoint = circuit.GetRoutePoint(progressDistance);
            Vector3 progressDelta = progressPoint.position - transform.position;
            // The route point moves on only when the car is already past it, by the gap between
            // them, so progressDistance never decreases.
            if (Vector3.Dot(progressDelta, progressPoint.direction) < 0)
            {
                progressDistance += progressDelta.magnitude;
            }

            lastPosition = transform.position;
        }


    }
}
