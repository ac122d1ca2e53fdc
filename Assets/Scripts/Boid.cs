/*
 * Steers a rigidbody each frame toward a center marker shifted by a scaled hand vector from the
 * OSC receiver. While it overlaps triggers named PersonalSpace or AttractionSpace, it also gets a
 * fixed-size push or pull.
 */
using UnityEngine;

public class Boid : MonoBehaviour {

    Rigidbody body;
	public GameObject centerMarker;
	Vector3 center;
	private OSCReceiverCS scriptHolder;

	public string kinectParam = "/l_hand";
	private float repulsion = 5.0f;
	private float attraction = 3.0f;
	private float centerAttraction=100.0f;
	private float k_mag = 20;
    	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody>();
		center = centerMarker.transform.position;
		scriptHolder = GameObject.Find("ScriptHolder").GetComponent<OSCReceiverCS>();
	}
	
	// Update is called once per frame
	void Update () {
		center = centerMarker.transform.position;
		Vector3 hand = scriptHolder.GiveKinectValues(kinectParam);
		
		Vector3 dPos =  transform.position - center- hand*k_mag;
		dPos.Normalize();
		// Negating turns the away-from-target direction into a pull whose strength grows with hand
		// distance: a hand vector of length 0.5 gives 100 + 0.5*20 = 110.
		dPos*=-(centerAttraction+hand.magnitude*k_mag);
		body.AddForce(dPos);
	}
	void OnTriggerStay(Collider coll){
		if(coll.name == "PersonalSpace"){
			Vector3 dPos = transform.position- coll.transform.position;
			dPos.Normalize();
			dPos *=repulsion;
		
			body.AddForce(dPos);
		}else if(coll.name == "AttractionSpace"){
			Vector3 dPos = transform.position - coll.transform.position;
			dPos.Normalize();
			dPos *= attraction;
			body.AddForce(-dPos);
		}
	}
}
