/*
 * Drives a vehicle without physics forces. Move clamps the inputs, eases CurrentSpeed toward a
 * target speed at a fixed acceleration, turns and advances the transform by that speed, copies the
 * speed into the Rigidbody's velocity and spins the wheel meshes to match.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// Moves the vehicle directly from steering and pedals; the vehicle's topSpeedReduction caps
    /// the top speed while a tool is hitched.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        public Vehicle vehicle;
        public GameObject[] WheelMeshes = new GameObject[4];
        [SerializeField] private float m_Topspeed = 10f;
        [SerializeField] private float m_ReverseSpeed = 3f;
        [SerializeField] private float m_Acceleration = 4f;
        [SerializeField] private float m_MaxSteerAngle = 30f; // degrees per second at top speed
        [SerializeField] private float m_WheelRadius = 0.5f;
        private Rigidbody m_Rigidbody;

        public float CurrentSpeed { get; private set; }

        public float MaxSpeed
        {
            get
            {
                if (vehicle)
                {
                    return m_Topspeed * vehicle.topSpeedReduction;
                }
                return m_Topspeed;
            }
        }

        private void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// A negative footbrake value reverses; the heading turns only while the vehicle moves.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            // Only the negative part counts: a footbrake of -0.6 becomes 0.6, and any positive
            // value becomes 0.
            footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);

            // With accel 1, no footbrake and topSpeedReduction 1, the target is 10; with accel 0
            // and footbrake -1 it is -3, so the car reverses.
            float targetSpeed = accel * MaxSpeed - footbrake * m_ReverseSpeed;
            if (handbrake > 0)
            {
                targetSpeed = 0;
            }
            // Speed changes by at most 4 per second, so going from rest to 10 takes 2.5 s.
            CurrentSpeed = Mathf.MoveTowards(CurrentSpeed, targetSpeed, m_Acceleration * Time.deltaTime);

            // The turn rate scales with speed over the unhitched top speed: at speed 5 with full
            // steering the heading turns 15 degrees per second. At rest it does not turn, and in
            // reverse it turns the other way.
            transform.Rotate(0, steering * m_MaxSteerAngle * Time.deltaTime * CurrentSpeed / m_Topspeed, 0);
            transform.position += transform.forward * CurrentSpeed * Time.deltaTime;
            if (m_Rigidbody != null)
            {
                m_Rigidbody.velocity = transform.forward * CurrentSpeed;
            }

            foreach (GameObject wheel in WheelMeshes)
            {
                if (wheel != null)
                {
                    wheel.transform.Rotate(CurrentSpeed * Time.deltaTime * Mathf.Rad2Deg / m_WheelRadius, 0, 0);
                }
            }
        }
    }
}
