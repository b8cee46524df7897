/*
 * Drives an AI car toward a target transform by setting its rotation and position directly each
 * physics step, without applying forces. A coroutine started by StartAI casts a capsule forward
 * once a second and sets vehicleDetected, which brakes this car here and holds the tracker's
 * target in place. When the target is far off-axis the steering builds up a turn rate and the car
 * eases toward reverse. Otherwise it straightens toward the target and eases its speed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Utility;
using Random = UnityEngine.Random;


namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof (CarController))]
    public class CarAIControl : MonoBehaviour
    {
        // The target we are trying to reach.
        [SerializeField] private Transform m_Target;
        public float maxSpeed = 2f;
        public float speed = 2f;
        private CarController m_CarController; // reference to the actual car controller we are controlling
        private Rigidbody m_Rigidbody;
        Vehicle vehicle;

        public float rotate;
        public Transform rayCastPosition;
        [HideInInspector] public bool vehicleDetected;
        int toolSize = 1;

        private void Awake()
        {
            // get the car controller
            m_CarController = GetComponent<CarController>();
            vehicle = GetComponent<Vehicle>();
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        public void StartAI(){
            vehicle.isActive = true;
            // The coroutine is started and stopped by its name string, which StopCoroutine with a
            // string needs; vehicleDetected keeps its last value after stopping.
            StartCoroutine("CheckCollision");
        }
        public void StopAI(){
            StopCoroutine("CheckCollision");
        }
        IEnumerator CheckCollision(){
            while(true){
                
                yield return new WaitForSeconds(1f);
                RaycastHit hit;
                // The capsule has radius 0.5, runs from rayCastPosition to one unit above it, is
                // swept 3 units forward and hits only the Vehicle layer.
                if (Physics.CapsuleCast(rayCastPosition.position, rayCastPosition.position + transform.up, 0.5f, transform.forward, out hit, 3f, 1<<LayerMask.NameToLayer("Vehicle")))
                {
                    vehicleDetected = true;
                    
                } else {
                    vehicleDetected = false;
                    
                }
            }
        }
        private void FixedUpdate()
        {
            
            // Nothing moves unless the Vehicle component marks this car as AI-controlled.
            if(!vehicle.isAIController) { return; }

            if (m_Target)
            {
                // work out the local angle towards the target
                Vector3 targetDir = m_Target.transform.position - transform.position;
                Quaternion targetTilt = Quaternion.LookRotation(targetDir);
                var ang = Vector3.Angle(targetDir, transform.forward);
                var isRight = true;
               
                // A negative y means the target lies to the right: forward (0,0,1) with target
                // direction (1,0,0) gives y = -1.
                if(Vector3.Cross(targetDir, transform.forward).y < 0) { 
                    isRight = false; }
                
                // Beyond 30 degrees, rotate resets to 0 when the target switches side, then grows
                // by |speed| per step until it reaches 20 in that direction, possibly passing 20
                // by one increment; positive rotate turns right around world up.
                if(ang > 30){
                    if(!isRight) { if (rotate < 0) { rotate = 0; }; if (rotate < 20){ rotate += Mathf.Abs(speed);} } else {
                     if (rotate > 0) { rotate = 0; }; if (rotate > -20) { rotate -= Mathf.Abs(speed); } }
                    
                    // The pivot is the midpoint of wheel meshes 2 and 3, and rotate is in degrees
                    // per second.
                    transform.RotateAround((m_CarController.WheelMeshes[2].transform.position + m_CarController.WheelMeshes[3].transform.position)/2, new Vector3(0,1,0),Time.deltaTime * rotate);
                    // While turning hard the speed eases toward -0.7, so the car ends up reversing
                    // slowly during the pivot.
                    speed = Mathf.Lerp(speed, -0.7f, Time.deltaTime);
                } else {
                    rotate = 0;
                    if(!vehicleDetected){
                    speed = Mathf.Lerp(speed, maxSpeed, Time.deltaTime);
                    } else {
                        speed = Mathf.Lerp(speed, 0, Time.deltaTime);
                    }
                    // Within 30 degrees the heading slerps toward the target, while speed eases
                    // toward maxSpeed, or toward 0 while a vehicle is detected ahead.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetTilt, Time.deltaTime);
                }
                foreach(var wheel in m_CarController.WheelMeshes){
                    // Multiplying on the right applies the spin in each wheel's local frame, by an
                    // amount proportional to speed.
                    wheel.transform.rotation *= Quaternion.AngleAxis(speed * -2f, Vector3.left);
                }
                // Position is set directly, so the Rigidbody does not drive this motion.
                transform.position += transform.forward * Time.deltaTime * speed;
            }
        }


        public void SetTarget(Transform target)
        {
            m_Target = target;
        }
    }
}
