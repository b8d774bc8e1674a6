/*
 * While its renderer is enabled, eases the object's rotation each frame toward a point that
 * follows the mouse, then tilts it back 50 degrees.
 */
using UnityEngine;

public class LookAtMouse : MonoBehaviour 
{
	public LookAtMouse ()
	{
	}
	
	private void  Start (){}
	
	private void  Update (){
		
		if (renderer.enabled==true){

			Quaternion  rotOrigin = transform.rotation;
			// The target is the pointer's offset from screen centre as a fraction of screen size,
			// times 5, so x and y each range about -2.5 to 2.5.
			transform.LookAt(new Vector3((Input.mousePosition.x-Screen.width/2)/Screen.width,(Input.mousePosition.y-Screen.height/2)/Screen.height,0.0f)*5);
			transform.Rotate(-50, 0, 0);			
			
			transform.rotation=Quaternion.Slerp(rotOrigin, transform.rotation, 10*Time.deltaTime);
			
		}
		
		
	}
	
	
}
