/*
 * Each frame pushes the manager's stored value to its material and then stores the latest hand
 * vector, so the shader always receives the value read one frame earlier.
 */
using UnityEngine;

public class ParameterUpdater : MonoBehaviour {

    public ParameterManager pm;
	private OSCReceiverCS scriptHolder;

    // Use this for initialization
    void Start () {
        Debug.Log("shader param -->"+ pm.shaderParameterName);
        Debug.Log("kinect param -->" + pm.kinectParameterName);
		scriptHolder = GameObject.Find("ScriptHolder").GetComponent<OSCReceiverCS>();

    }
	
	// Update is called once per frame
	void Update () {
        pm.SendParameterToShader();
        pm.UpdateValue(scriptHolder.GiveKinectValues(pm.kinectParameterName));
	}
}
