/*
 * Drives an agent toward walkTarget and picks its animation each frame. It speeds up to maxSpeed
 * while farther than targetDistance, slows down near it, and turns to face the target on the
 * ground plane. A snake lunges when within 2 units, hurts the target if it is still close after
 * 0.5 s, and is then dazed for 3 s. It shares static state with GameControl: stopTime freezes it,
 * and playerLives chooses the Ouch or Dead animation.
 */
using UnityEngine;

public class AI : MonoBehaviour {
	
	[HideInInspector]public Transform walkTarget;
	/// <summary>
	/// Seconds of standing still in Idle, counted down in Update; GameControl sets it to 3 on new
	/// snakes.
	/// </summary>
	[HideInInspector]public float dazed;
	/// <summary>
	/// Seconds of the Ouch animation; a snake sets it on its target's AI when an attack lands.
	/// </summary>
	[HideInInspector]public float ouch;
	public float maxSpeed;
	public bool isSnake;
	public Animation anim;
	private Transform myTransform;
	private Transform rotationHelper;
	private float speed;
	private float attack;
	private float targetDistance;
	private bool attacked;
	
	void Start () {
		myTransform=transform;
		rotationHelper=new GameObject("Helper").transform;
		if(anim){
			anim["Idle"].speed=0.1f;
			anim["Move"].speed=0.1f;
		}
		if(isSnake){
			// A snake stops approaching at its 2-unit attack range.
			targetDistance=2.0f;
		}
		else{
			targetDistance=1.0f;
			anim["Ouch"].speed=0.75f;
			anim["Dead"].speed=0.5f;
		}
	}
	
	void Update () {
		if(walkTarget && !GameControl.stopTime){
			
			if(Vector3.Distance(myTransform.position,walkTarget.position)>targetDistance){
				speed=Mathf.Clamp(speed+Time.deltaTime*5,0,maxSpeed);
			}
			else{
				// Speed decays each frame: from 1.0 it goes 0.8, 0.64, and drops under the 0.05
				// Idle threshold after about 14 frames.
				speed*=0.8f;
			}
			
			if(isSnake && attacked==false && dazed<=0 && GameControl.playerLives>0 && Vector3.Distance(myTransform.position,walkTarget.position)<2.0f){
				speed=0;
				attack=0.5f;
				attacked=true;
				anim.Play("Attack");
			}
			
			if(anim){
				
				if(attacked){
					if(attack>0){
						attack-=Time.deltaTime;
					}
					else{
						// The hit only lands if the target is still within 2 units after the
						// wind-up; the snake is dazed either way.
						if(Vector3.Distance(myTransform.position,walkTarget.position)<2.0f){
							GameControl.playerHurt=true;
							walkTarget.GetComponent<AI>().ouch=1.0f;
						}
						attacked=false;
						dazed=3.0f;
					}
				}
				else if(ouch>0){
					speed=0;
					if(GameControl.playerLives>0){
						ouch-=Time.deltaTime;
						anim.Play("Ouch");
					}
					else{
						anim.Play("Dead");
					}
				}
				
				else if(speed>0.05f){
					anim["Move"].speed=speed*0.5f;
					anim.Play("Move");
				}
				
				else{
					anim.Play("Idle");
				}
			}	
			
			if(GameControl.playerLives>0){
				rotationHelper.position=myTransform.position;
				rotationHelper.LookAt(new Vector3(walkTarget.position.x,myTransform.position.y,walkTarget.position.z));
				myTransform.rotation=Quaternion.Lerp(myTransform.rotation,rotationHelper.rotation,Time.deltaTime*10);
				// Pitch and roll are zeroed so only a yaw turn remains.
				myTransform.eulerAngles=new Vector3(0,myTransform.eulerAngles.y,0);
			}
			
			if(dazed>0){
				if(anim){
					anim.Play("Idle");
				}
				speed=0;
				dazed-=Time.deltaTime;
			}
			else{
				// The agent moves along its own forward axis, so its heading comes from the
				// rotation step above.
				myTransform.Translate(Vector3.forward*speed*Time.deltaTime);
			}
		}
		else{
			speed=0;
			anim.Play("Idle");
		}
	}
}
