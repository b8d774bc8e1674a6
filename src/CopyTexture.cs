using UnityEngine;

public class CopyTexture : MonoBehaviour
{
	public GameObject targetObj;
	
	public CopyTexture ()
	{
	}
	
	// Use this for initialization
	private void  Start (){
		
	}
	
	// Update is called once per frame
	private void  Update (){
		// Reads the target's texture every frame so this renderer follows texture swaps; accessing
		// material creates per-object instances.
		renderer.material.SetTexture("_MainTex", targetObj.renderer.material.GetTexture("_MainTex"));
	}
}
