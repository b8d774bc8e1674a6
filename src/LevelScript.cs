using UnityEngine;

public class LevelScript : MonoBehaviour
{
	//this is basically attached to each level, and I use it to tell the mastersytem that the level is loaded
	//sadly, can't atatch levelLoaded to this script
	
	public LevelScript ()
	{
	}
	
	// Use this for initialization
	void Start (){
		// Needs an object named _MasterObj in the loaded scene.
		GameObject.Find("_MasterObj").GetComponent<MasterScript>().levelLoaded = true;
		
	}
}
