using UnityEngine;

public class LoadingRotate : MonoBehaviour {
    public float speedRotation = 10f;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // Scaled by deltaTime, so speedRotation is degrees per second around Z.
        transform.Rotate(Vector3.forward * speedRotation * Time.deltaTime);
    }
}
