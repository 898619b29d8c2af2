using UnityEngine;

public class scrollBG : MonoBehaviour
{
    Vector3 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = new Vector3(2080f,360f,0f);

    }

    // Update is called once per frame
    void Update()
    {
        // Moves 0.5 units per frame, not per second, so the speed follows the frame rate.
        transform.Translate(-0.5f,0f,0f);
        if (transform.position.x < -960f) {
            transform.position = startPos;
        }
    }
}
