using UnityEngine;

/// <summary>
/// Holds camera placement values only; Start and Update are empty.
/// </summary>
public class CameraPoint : MonoBehaviour
{

    public bool isMovable = false; 
    public bool isStatic = false;
    public float distance = 3f;
    public float height = 3f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
