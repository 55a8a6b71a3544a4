using UnityEngine;

public class RotateScripts : MonoBehaviour
{
    [SerializeField] private float speedRotation;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // speedRotation is in degrees per second about z. Positive values spin counterclockwise.
        transform.Rotate(Vector3.forward * speedRotation * Time.deltaTime);
    }
}
