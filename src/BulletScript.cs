using UnityEngine;

public class BulletScript : MonoBehaviour
{
	public Vector3 shootDirection;
	public int bulletOwner;
	
	/// <summary>
	/// Speed starts tiny and grows 0.02 per physics step, so the bullet accelerates from rest.
	/// </summary>
	private float speed = .01f;
	
	public BulletScript ()
	{
	}
	
	private void  Start (){
		
		shootDirection.Normalize();
		transform.LookAt(transform.position+shootDirection);
		
	}
	
	
	void FixedUpdate (){
		speed+=.02f;
		Vector3 lastPos = transform.position;
		transform.position+=(shootDirection*speed);
		transform.Rotate(0,0,4);
		//raycast check so it doesn't just fly off
		
		Ray ray = new Ray(lastPos, transform.position-lastPos);
		RaycastHit hit = new RaycastHit();
		float stepDistance = Vector3.Distance(lastPos, transform.position);
		// The mask depends on the owner so the ray never reports a hit on the shooter's own layer;
		// any owner outside 1 to 5 keeps the default mask.
		int layerMask = 7937;
		if (bulletOwner==1){
			layerMask = 7681;
		}else if (bulletOwner==2){
			layerMask = 7425;
		}else if (bulletOwner==3){
			layerMask = 6913;
		}else if (bulletOwner==4){
			layerMask = 5889;
		}else if (bulletOwner==5){
			layerMask = 3841;
		}
		// The ray length is exactly this step's distance, so only things crossed this frame count.
		if (Physics.Raycast(ray,out hit, stepDistance, layerMask)){
			
			//make an explosion whenever a bullet hits something
			PlayerControl pc = new PlayerControl();
			if (bulletOwner==1){//important, mask changes for specific player, because otherwise it might hit themselves and they'd have 'hit themselves'
				pc = GameObject.Find("PlayerControl_1").GetComponent<PlayerControl>();
			}else if (bulletOwner==2){
				pc = GameObject.Find("PlayerControl_2").GetComponent<PlayerControl>();
			}else if (bulletOwner==3){
				pc = GameObject.Find("PlayerControl_3").GetComponent<PlayerControl>();
			}else if (bulletOwner==4){
				pc = GameObject.Find("PlayerControl_4").GetComponent<PlayerControl>();
			}else if (bulletOwner==5){
				pc = GameObject.Find("PlayerControl_5").GetComponent<PlayerControl>();
			}
			
			
			GameObject.Find("_MasterObj").GetComponent<MasterScript>().MakeShockwave(hit.point, pc, 5,5);
			
			GameObject.Find("_Audio").GetComponent<SoundController>().PlaySFX(transform.position, 3,500);
			
			
			//see if hit someone on an avatar layer, then tag em
			if (hit.collider.gameObject.layer!=0){
				// Layers 8 to 12 map to avatar ids 0 to 4; a hit on any other non-zero layer still
				// reports id 0.
				int avatarId = 0;
				if (hit.collider.gameObject.layer==8){
					avatarId=0;
				}
				if (hit.collider.gameObject.layer==9){
					avatarId=1;
				}
				if (hit.collider.gameObject.layer==10){
					avatarId=2;
				}
				if (hit.collider.gameObject.layer==11){
					avatarId=3;
				}
				if (hit.collider.gameObject.layer==12){
					avatarId=4;
				}
				
				GameObject.Find("_MasterObj").GetComponent<MasterScript>().BulletDamage( avatarId, pc );
			}
			
			// The bullet is destroyed after any hit, not only after hitting an avatar.
			Destroy(gameObject);//bullet fizzles if it hits anything
		}
	}
}
