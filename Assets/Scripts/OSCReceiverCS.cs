/*
 * Receives OSC messages over UDP, stores tracked joint coordinates in static fields, and serves
 * the hand positions to other scripts as vectors. Start wires a UDPPacketIO to an Osc component
 * and registers AllMessageHandler, which copies the three values of /l_hand or /r_hand messages
 * into the matching fields. Other scripts call GiveKinectValues with the same address strings to
 * read those fields each frame. Key 1 toggles an on-screen panel listing the stored coordinates of
 * every joint.
 */
using UnityEngine;

public class OSCReceiverCS : MonoBehaviour {

	/// <summary>
	/// Assigned in Start from an Osc component on the same GameObject, so a value set in the
	/// inspector is overwritten.
	/// </summary>
	public Osc handler;

	/// <summary>
	/// Passed to udp.init in Start together with both ports, so changes made after Start has run
	/// are not used by the transport.
	/// </summary>
	public string RemoteIP = "192.168.1.20"; //127.0.0.1 signifies a local host (if testing locally
	public int SendToPort = 9000; //the port you will be sending to
	public int ListenerPort = 7401; //the port you will be listening on

	// PRIVATE members
	private bool showDebug=false;
	// PUBLIC members
	// These can be accessed from the game

	// Change the following if you need to add more addresses to the controller or to Unity

	public static float xTorso = 0;
	/// <summary>
	/// The coordinates are static because AllMessageHandler is static and cannot reach instance
	/// fields; every instance of this component therefore shares them.
	/// </summary>
	public static float yTorso = 0;
	public static float zTorso = 0;


	public static float xCShoulder = 0;
	public static float yCShoulder = 0;
	public static float zCShoulder = 0;

	public static float xNeck = 0;
	public static float yNeck = 0;
	public static float zNeck = 0;

	public static float xHead = 0;
	public static float yHead = 0;
	public static float zHead = 0;

	public static float xLShoulder = 0;
	public static float yLShoulder = 0;
	public static float zLShoulder = 0;

	public static float xLElbow = 0;
	public static float yLElbow = 0;
	public static float zLElbow = 0;

	public static float xLWrist = 0;
	public static float yLWrist = 0;
	public static float zLWrist = 0;

	public static float xLHand = 0;
	public static float yLHand = 0;
	public static float zLHand = 0;

	public static float xRShoulder = 0;
	public static float yRShoulder = 0;
	public static float zRShoulder = 0;

	public static float xRElbow = 0;
	public static float yRElbow = 0;
	public static float zRElbow = 0;

	public static float xRWrist = 0;
	public static float yRWrist = 0;
	public static float zRWrist = 0;

	public static float xRHand = 0;
	public static float yRHand = 0;
	public static float zRHand = 0;



	public static float xWaist = 0;
	public static float yWaist = 0;
	public static float zWaist = 0;

	public static float xLWaist = 0;
	public static float yLWaist = 0;
	public static float zLWaist = 0;

	public static float xLKnee = 0;
	public static float yLKnee = 0;
	public static float zLKnee = 0;

	public static float xLAnkle = 0;
	public static float yLAnkle = 0;
	public static float zLAnkle = 0;

	public static float xLFoot = 0;
	public static float yLFoot = 0;
	public static float zLFoot = 0;

	public static float xRWaist = 0;
	public static float yRWaist = 0;
	public static float zRWaist = 0;

	public static float xRKnee = 0;
	public static float yRKnee = 0;
	public static float zRKnee = 0;

	public static float xRAnkle = 0;
	public static float yRAnkle = 0;
	public static float zRAnkle = 0;

	public static float xRFoot = 0;
	public static float yRFoot = 0;
	public static float zRFoot = 0;


	public static float xLHandTip = 0;
	public static float yLHandTip = 0;
	public static float zLHandTip = 0;
	public static float xRHandTip = 0;
	public static float yRHandTip = 0;
	public static float zRHandTip = 0;
	public static float xL_Thumb = 0;
	public static float yL_Thumb = 0;
	public static float zL_Thumb = 0;
	public static float xR_Thumb = 0;
	public static float yR_Thumb = 0;
	public static float zR_Thumb = 0;


	private static OscMessageHandler h;

	// All the Address Handlers
	public static void AllMessageHandler(OscMessage oscMessage)
	{
		// Dispatch is by exact address string, so any other address is ignored and leaves all
		// fields unchanged. Values 0, 1 and 2 are read as x, y and z, so each handled message
		// needs at least three values that cast to float.
		switch (oscMessage.Address){
		case "/l_hand":
			xLHand = (float)oscMessage.Values[0];
			yLHand = (float)oscMessage.Values[1];
			zLHand = (float)oscMessage.Values[2];
			break;
		case "/r_hand":
			xRHand = (float)oscMessage.Values[0];
			yRHand = (float)oscMessage.Values[1];
			zRHand = (float)oscMessage.Values[2];
			break;
		}
	}

	/// <summary>
	/// The UDP transport is initialised with its address and ports before it is handed to
	/// handler.init. The message handler is registered only after the Osc component holds that
	/// transport.
	/// </summary>
	void Start() {
		UDPPacketIO udp = GetComponent<UDPPacketIO>();
		udp.init(RemoteIP, SendToPort, ListenerPort);
		handler = GetComponent<Osc>();
		handler.init(udp);
		handler.SetAllMessageHandler(AllMessageHandler);

		Debug.Log("Ready To Receive...");
	}
	void OnGUI(){

		// Lays out three centered columns (left joints, center line, right joints) separated by
		// 45-pixel gaps, inside an area starting 20 pixels below the top. Of the joints shown,
		// AllMessageHandler writes only the two hands.
		if(showDebug){
			GUILayout.BeginArea(new Rect(0, 20, Screen.width, Screen.height));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();

			GUILayout.Space(45);
			GUILayout.BeginVertical();
			GUILayout.Label("LWaist : (" + xLWaist.ToString() + "," + yLWaist.ToString()+","+zLWaist.ToString()+")");
			GUILayout.Label("LShoulder : (" + xLShoulder.ToString() + "," + yLShoulder.ToString()+","+zLShoulder.ToString()+")");
			GUILayout.Label("LElbow : (" + xLElbow.ToString() + "," + yLElbow.ToString()+","+zLElbow.ToString()+")");
			GUILayout.Label("LWrist : (" + xLWrist.ToString() + "," + yLWrist.ToString()+","+zLWrist.ToString()+")");
			GUILayout.Label("LHand : (" + xLHand.ToString() + "," + yLHand.ToString()+","+zLHand.ToString()+")");
			GUILayout.Label("LHandTip : (" + xLHandTip.ToString() + "," + yLHandTip.ToString()+","+zLHandTip.ToString()+")");
			GUILayout.Label("L_Thumb : (" + xL_Thumb.ToString() + "," + yL_Thumb.ToString()+","+zL_Thumb.ToString()+")");
			GUILayout.Label("LKnee : (" + xLKnee.ToString() + "," + yLKnee.ToString()+","+zLKnee.ToString()+")");
			GUILayout.Label("LAnkle : (" + xLAnkle.ToString() + "," + yLAnkle.ToString()+","+zLAnkle.ToString()+")");
			GUILayout.Label("LFoot : (" + xLFoot.ToString() + "," + yLFoot.ToString()+","+zLFoot.ToString()+")");
			GUILayout.EndVertical();
			GUILayout.Space(45);
			GUILayout.BeginVertical();
			GUILayout.Label("Head : (" + xHead.ToString() + "," + yHead.ToString()+","+zHead.ToString()+")");
			GUILayout.Label("Neck : (" + xNeck.ToString() + "," + yNeck.ToString()+","+zNeck.ToString()+")");
			GUILayout.Label("CShoulder: (" + xCShoulder.ToString() + ", " + yCShoulder.ToString() + ", " + zCShoulder.ToString()+ ")");
			GUILayout.Label("Torso : (" + xTorso.ToString() + "," + yTorso.ToString()+","+zTorso.ToString()+")");
			GUILayout.Label("Waist : (" + xWaist.ToString() + "," + yWaist.ToString()+","+zWaist.ToString()+")");
			GUILayout.EndVertical();
			GUILayout.Space(45);
			GUILayout.BeginVertical();
			GUILayout.Label("RWaist : (" + xRWaist.ToString() + "," + yRWaist.ToString()+","+zRWaist.ToString()+")");
			GUILayout.Label("RShoulder : (" + xRShoulder.ToString() + "," + yRShoulder.ToString()+","+zRShoulder.ToString()+")");
			GUILayout.Label("RElbow : (" + xRElbow.ToString() + "," + yRElbow.ToString()+","+zRElbow.ToString()+")");
			GUILayout.Label("RWrist : (" + xRWrist.ToString() + "," + yRWrist.ToString()+","+zRWrist.ToString()+")");
			GUILayout.Label("RHand : (" + xRHand.ToString() + "," + yRHand.ToString()+","+zRHand.ToString()+")");
			GUILayout.Label("RHandTip : (" + xRHandTip.ToString() + "," + yRHandTip.ToString()+","+zRHandTip.ToString()+")");
			GUILayout.Label("R_Thumb : (" + xR_Thumb.ToString() + "," + yR_Thumb.ToString()+","+zR_Thumb.ToString()+")");
			GUILayout.Label("RKnee : (" + xRKnee.ToString() + "," + yRKnee.ToString()+","+zRKnee.ToString()+")");
			GUILayout.Label("RAnkle : (" + xRAnkle.ToString() + "," + yRAnkle.ToString()+","+zRAnkle.ToString()+")");
			GUILayout.Label("RFoot : (" + xRFoot.ToString() + "," + yRFoot.ToString()+","+zRFoot.ToString()+")");
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
	void Update() {
		if (Input.GetKeyDown(KeyCode.Alpha1)){
			// GetKeyDown is true only on the frame the key goes down, so holding 1 flips the panel
			// once.
			showDebug = !showDebug;
		}
	}

	/// <summary>
	/// Maps the address strings used by AllMessageHandler to a vector of the stored hand
	/// coordinates, e.g. "/r_hand" after a message (0.1, 0.2, 1.5) returns (0.1, 0.2, 1.5). Any
	/// other request logs Bad Request and returns Vector3.zero, so callers such as Boid get a zero
	/// hand offset.
	/// </summary>
	public Vector3 GiveKinectValues(string request){
		Vector3 hand = Vector3.zero;

		switch(request){
			case "/l_hand":
				hand.x=xLHand;
				hand.y=yLHand;
				hand.z=zLHand;
				break;
			case "/r_hand":
				hand.x=xRHand;
				hand.y=yRHand;
				hand.z=zRHand;
				break;
			default:
				Debug.Log("Bad Request");
				break;
			}
		// Vector3 is a struct, so callers receive their own copy and changing it leaves the static
		// fields untouched.
		return hand;
	}
}
