using UnityEngine;

/// <summary>
/// Mirrors the target's local scale every frame; the target must be assigned or this throws.
/// </summary>
public class CopyScale : MonoBehaviour
{
	public GameObject targetObj;
	
	public CopyScale ()
	{
	}
	
	// Use this for initialization
	private void  Start (){
		
	}
	
	// Update is called once per frame
	private void  Update (){
		transform.localScale = targetObj.transform.localScale;
	}
}
