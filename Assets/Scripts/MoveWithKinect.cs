using UnityEngine;

public class MoveWithKinect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        scriptHolder = GameObject.Find("ScriptHolder").GetComponent<OSCReceiverCS>();
	}
    public string kinectParam;
	private Vector3 kinectVec;
    private OSCReceiverCS scriptHolder;
	public float valueMagn = 1;
	// Update is called once per frame
	void Update () {
        // An unrecognised kinectParam gives Vector3.zero, which parks the object at the origin.
        gameObject.transform.position = scriptHolder.GiveKinectValues(kinectParam)*valueMagn;
	}
}
