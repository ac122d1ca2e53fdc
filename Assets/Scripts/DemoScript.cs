/*
 * Draws a top-left Next button that calls Initiate.Fade for scene.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {
	public string scene;
	public Color loadToColor = Color.magenta;

	void OnGUI() {
		if (GUI.Button (new Rect (0, 0, 70, 30), "Next")) {
			Initiate.Fade(scene,loadToColor, 0.5f);
		}
	}
}
