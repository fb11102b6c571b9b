using UnityEngine;

public class rotatearound : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 15 degrees per second about the down axis, whatever the frame rate.
        transform.Rotate (Vector3.down *Time.deltaTime*15.0f);
    }
}
