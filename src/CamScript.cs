/*
 * Moves the camera each physics step to frame all tracked avatars. It centres on the box around
 * their x and y positions, backs off along z by the box's larger side, and eases toward that spot.
 * AddAvatar and RemoveAvatar change the tracked set by replacing the array with a new one of the
 * right length.
 */
using UnityEngine;

public class CamScript : MonoBehaviour
{
	
	public GameObject[] avatars;
	
	public CamScript ()
	{
	}
	
	private void  Start (){
		
	}
	
	
	public void AddAvatar(GameObject newAvvie){//make an avatar of this cam to track
		GameObject[] temp;
		
		// Nothing checks for duplicates, so adding the same object twice tracks it twice.
		temp = new GameObject[avatars.Length+1];
		
		for (int i = 0; i<avatars.Length; i++){
			temp[i] = avatars[i];
		}
		temp [avatars.Length] = newAvvie;
		
		avatars = new GameObject[temp.Length];
		
		for (int i = 0; i<avatars.Length; i++){
			avatars[i] = temp[i];
		}
	}
	public void RemoveAvatar(GameObject oldAvvie){//remove an avatar from tracking
		
		bool removeFound = false;
		
		for (int i = 0; i<avatars.Length; i++){
			if (avatars[i] == oldAvvie){
				removeFound = true;
			}
		}
		
		if (removeFound){
			GameObject[] temp;
			temp = new GameObject[avatars.Length-1];
			
			bool  passedInput = false;//matches avatar to remove
			// Entries before the match keep their index, and later ones shift down by one.
			for (int i = 0; i<avatars.Length; i++){
				
				if (avatars[i]==oldAvvie){
					//skip copying
					passedInput = true;
				//if hasnt passed any removed value
				}else if (passedInput==false){
					temp[i] = avatars[i];
				//if has passed removed value
				}else{
					temp[i-1] = avatars[i];
				}
			}
			
			avatars = new GameObject[temp.Length];
			
			for (int i = 0; i<avatars.Length; i++){
				avatars[i] = temp[i];
			}
		}
		
	}
	
	void FixedUpdate (){//track avatars and get an average position, and position camera appropriately
		float lowestX = 9999;
		float highestX = -9999;
		float highestY = -9999;
		float lowestY = 9999;
		
		// With exactly one avatar the bounds start at the origin, so the view spans from (0,0) to
		// that avatar; for example, one at (6,2) centres on (3,1).
		if (avatars.Length==1){
			lowestX=0;
			highestX=0;
			highestY=0;
			lowestY=0;
			
		}
		for (int i = 0; i<avatars.Length; i++){
			if (avatars[i].transform.position.x<lowestX){
				lowestX = avatars[i].transform.position.x;
			}
			if (avatars[i].transform.position.x>highestX){
				highestX = avatars[i].transform.position.x;
			}
			if (avatars[i].transform.position.y<lowestY){
				lowestY = avatars[i].transform.position.y;
			}
			
			
			if (avatars[i].transform.position.y>highestY){
				highestY = avatars[i].transform.position.y;
			}
			
		}
		
		Vector3 positionA = new Vector3(0,0,0);
		positionA.x = highestX-((highestX-lowestX)*.5f);
		positionA.y = highestY-((highestY-lowestY)*.5f);
		
		float OverallYDist = highestY-lowestY;
		float OverallXDist = highestX-lowestX;
		float mostDist = OverallXDist;
		
		// Height counts 1.5 times toward the distance; for example, width 10 and height 8 give 12,
		// and adding 1.5 puts the camera 13.5 back.
		if (OverallYDist*1.5f>mostDist){
			mostDist = OverallYDist*1.5f;
		}
		
		if (mostDist<8){
			mostDist = 8;
		}
		
		mostDist+=1.5f;
		
		Vector3 oldCamPos = transform.position;
		
		transform.position = positionA+new Vector3(0,0,-mostDist);
		
		// The camera moves only 30% of the way each step, so it glides rather than snaps.
		transform.position = Vector3.Lerp(oldCamPos, transform.position, .3f);


	}
}
