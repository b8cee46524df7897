/*
 * Moves the object backwards along its forward axis until it enters a trigger named LoaderInput,
 * which clears isActive.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    public bool isActive = true;
    // Use this for initialization
    void Start()
    {
		
    }
	
    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            // Dividing deltaTime by 2 gives a speed of half a unit per second.
            transform.position -= transform.forward * Time.deltaTime / 2;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.name == "LoaderInput")
        {
            isActive = false;
        }
    }
}
