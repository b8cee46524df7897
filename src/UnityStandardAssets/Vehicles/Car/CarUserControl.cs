using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Car
{    
    [RequireComponent(typeof (CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use
		
        private void Awake()
        {
            // get the car controller
			m_Car = GetComponent<CarController>();
        }

        private void FixedUpdate()
        {
			// Input is skipped only when a vehicle is assigned and inactive; with no vehicle
			// assigned the car always takes input.
			if(m_Car.vehicle){
				if(!m_Car.vehicle.isActive){
					
					return;
				}
			}
			
			// pass the input to the car!
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
			
			// The vertical axis feeds both the accelerator and the footbrake arguments, and the
			// handbrake is always zero.
			float a = CrossPlatformInputManager.GetAxis("Vertical");
			
			m_Car.Move(h, a, a, 0f);
        }
    }
}
