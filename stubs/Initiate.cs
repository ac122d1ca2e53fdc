// Stand-in for the scene-fade package (Initiate.Fade). The engine's scene loading is not rebuilt:
// it logs the fade and keeps the scene's name for the host.
using UnityEngine;

public static class Initiate
{
	/// <summary>The scene that the last fade went on to.</summary>
	public static string scene;

	public static void Fade(string scene, Color col, float multiplier)
	{
		Debug.Log("Fade to " + scene + " through (" + col.r + "," + col.g + "," + col.b + ") at speed " + multiplier);
		Initiate.scene = scene;
	}
}
