/*
 * After respawnTime seconds the object moves along z at speed while rolling, and it returns to its
 * start once |z| exceeds amplitude.
 */
using UnityEngine;

public class ship : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
		initPos = transform.position;
		respawnTime = startTick;
	}
    bool flag1 = false;
    Vector3 initPos;
	public float amplitude;
	public float speed;
	public float respawnTime;
	public float startTick;
	private float tick;
	// Update is called once per frame
	void Update () {
		tick+=Time.deltaTime;
		if (tick > respawnTime){

        	gameObject.transform.position = new Vector3(initPos.x, initPos.y, transform.position.z+Time.deltaTime*speed);
        	gameObject.transform.Rotate(Vector3.forward, Mathf.Cos(Time.time));
	    }

        if (Mathf.Abs(gameObject.transform.position.z) > amplitude)
        {
			// The first crossing only clears startTick and tick; z stays beyond amplitude, so the
			// next frame takes the else branch and returns to initPos.
			if (startTick > 0){
				startTick = 0;
				tick = 0;
			} else {
				tick = 0;
				gameObject.transform.position = initPos;
			}
		}
	}
}
