/*
 * Bobs the object between two heights: each frame Idle flips Float when the world y reaches yMax
 * or yMin, then translates speed units along the local up or down axis.
 */
using UnityEngine;

public class ChessIdleMode : MonoBehaviour
{
    private float yMax = 4.30f;
    private float yMin = 3.7f;
    public float speed;
    public bool Float = true;

    // Start is called before the first frame update
    void Start()
    {
        speed = Random.Range(0.001f, 0.002f);

        // An object whose name contains "Final" gets a fixed 0.01 step and an 8 to 12 band, in
        // place of the random 0.001 to 0.002 step and the 3.7 to 4.3 band.
        if(transform.name.Contains("Final"))
        {
            speed = 0.01f;
            yMax = 12f;
            yMin = 8f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Idle();   
    }

    private void Idle()
    {
        if(transform.position.y >= yMax)
        {
            Float = false;
        }
        else if(transform.position.y <= yMin)
        {
            Float = true;
        }

        if(Float)
            transform.Translate(Vector3.up * speed);

        if(!Float)
            transform.Translate(Vector3.down * speed);
    }
}
