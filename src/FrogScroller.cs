using UnityEngine;

public class FrogScroller : MonoBehaviour
{
    public float speed;
    private Vector2 startPos;

    // Use this for initialization
    void Start()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Wraps over 16 units, so the object slides left and jumps back; at speed 2 a cycle lasts
        // 8 seconds.
        float newPos = Mathf.Repeat(Time.time * speed, 16);
        transform.position = startPos + Vector2.left * newPos;
    }
}
