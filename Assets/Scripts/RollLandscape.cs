using UnityEngine;

public class RollLandscape : MonoBehaviour {

	public float speed = 1;
	// Update is called once per frame
	void Update () {
        // Turns about the local z axis by speed degrees per second.
        gameObject.transform.Rotate(Vector3.forward, Time.deltaTime * speed);
	}
}
