using UnityEngine;

public class SoundController : MonoBehaviour
{
	
	
	/// <summary>
	/// Clips are picked by index, so PlaySFX callers depend on this array's order.
	/// </summary>
	public AudioClip[] allSFX;//array of all sound effects
	public float masterVolume = 3;
	
	
	/// <summary>
	/// Plays the clip at that index at the location, its volume scaled by masterVolume.
	/// </summary>
	public void  PlaySFX ( Vector3 location  ,   int audioIndex  ,   float volumeness  ){
		
		AudioSource.PlayClipAtPoint(allSFX[audioIndex], location, volumeness*masterVolume);
		
	}
	
	
	
	
	
}
