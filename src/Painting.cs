/*
 * Holds the field object, its texture, a brush and an active brush colour, reached through a
 * lazily found singleton.
 */
using UnityEngine;

public class Painting : MonoBehaviour
{
    public GameObject field;
    public Texture2D fieldTexture;
    public Texture2D brush;
    public Material brushMaterial;
    Vector2 size;
    bool isDone;

    static Painting _instance = null;
    Color32 activeColor = Color.white;
    Color32 lastColor = Color.white;
    Vector2 lastPosition = Vector2.zero;

    public static Painting getInstance()
    {
        if (_instance == null)
        {
            // The first call looks up a GameObject named "Painting" and caches its component. If
            // no object has that name, Find returns null and GetComponent throws.
            _instance = GameObject.Find("Painting").GetComponent<Painting>();
        }
        return _instance;
    }

    public void setColor(Color32 color)
    {
        // Only stores the colour. Nothing in this class reads activeColor.
        activeColor = color;
    }

    void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    public void Finished()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void clear()
    {
    }
}
