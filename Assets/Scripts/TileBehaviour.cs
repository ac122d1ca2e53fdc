/*
 * Moves tiles whose name contains "north" along z by their distance to the tagged player.
 */
using UnityEngine;

public class TileBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
		originalPosition = transform.position;
		player = GameObject.FindGameObjectWithTag(followThis);
	}
	public string followThis = "Player";
	private GameObject player;
	private Vector3 originalPosition;

	// Update is called once per frame
	void Update () {
		float dist =  Vector3.Magnitude(new Vector3(transform.position.x, originalPosition.y+0.5f, transform.position.z ) - 
			new Vector3(player.transform.position.x, originalPosition.y+0.5f, player.transform.position.z ));

		if (transform.name.Contains("north")){
			// Besides x and y, the two points differ by 0.5 in z: a player 3 and 4 units away in x
			// and y gives sqrt(9+16+0.25) ≈ 5.02, and the tile's z becomes its start z minus 5.02.
			dist =  Vector3.Magnitude(new Vector3(transform.position.x, transform.position.y, originalPosition.z-0.5f ) - 
				new Vector3(player.transform.position.x, player.transform.position.y, originalPosition.z));
			transform.position = new Vector3(transform.position.x, transform.position.y, originalPosition.z-dist);
		}
	}
}
