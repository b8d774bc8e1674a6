using UnityEngine;

public class DeckPickupScript : MonoBehaviour{
	
	
	
	//just so there's a cooldown after this triggers, stop spam
	
	public int wait;//number of frames before deck may be picked up. while above zero, the wait bar gives visual indication
	private TextMesh messageText;
	
	private GameObject waitBar;
	private GameObject waitBarPlane;
	
	public DeckPickupScript(){
	}
	
	// Use this for initialization
	void Start () {
		waitBar = transform.Find("WaitBar").gameObject;
		waitBarPlane = waitBar.transform.Find("Plane").gameObject;
		
	}
	
	void FixedUpdate () {
		
		if (wait>0){
			wait--;
			waitBarPlane.renderer.enabled=true;
			
			int pickupDelaySetting = GameObject.Find("_MasterObj").GetComponent<MasterScript>().pickupDelay;
			
			// The bar shrinks from full to empty as wait runs out; this assumes pickupDelay is
			// non-zero, and wait above pickupDelay overfills it.
			waitBar.transform.localScale = new Vector3((float)wait/pickupDelaySetting,1,1);
			
		}else{
			waitBarPlane.renderer.enabled=false;
		}
		
	}
}
