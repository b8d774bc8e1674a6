using UnityEngine;

public class SoundController : MonoBehaviour
{
	
	
	/// <summary>
	/// Clips are picked by index, so PlaySFX callers depend on this array's order.
	/// </summary>
	public AudioClip[] allSFX;//array of all sound effects
	public float masterVolume = 3;
	
	
	/// <summary>
	/// Callers pass a clip index and a volume, and the body uses neither.
	/// </summary>
	public void  PlaySFX ( Vector3 location  ,   int audioIndex  ,   float volumeness  ){
		
		
		
		
	}
	
	
	
	
	
}
