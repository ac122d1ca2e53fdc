/*
 * Also runs in the editor: setting createFlag clears it and then spawns a 10 by 10 Tile grid once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileCreator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public GameObject Tile;
	public bool createFlag = false;
	// Update is called once per frame
	void Update () {
		if (createFlag){
			createFlag = false;
			CreateBox(10);
		}
	}

	void CreateBox (int size){
		for(int x=0;x<size;x++){
			for (int y=0;y<size;y++){
				// For size 10, x runs from -5 to 13 and y from 0 to 18, both in steps of 2.
				GameObject tile = Instantiate(Tile, new Vector3(x*2.0f-size*0.5f, y*2.0f, -5.5f) , Quaternion.Euler(new Vector3(180f,0f,0f)));
				tile.name = "north";
			}
		}
	}
}
