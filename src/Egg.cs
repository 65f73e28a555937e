/*
 * While the egg has a parent (hand or nest slot), eases it onto the parent's origin and local
 * rotation; with no parent it spins slowly about y with x held at 270 degrees.
 */
using UnityEngine;

public class Egg : MonoBehaviour {
	
	private Transform myTransform;
	
	void Start () {
		myTransform=transform;
	}
	
	void Update () {
		if(myTransform.parent){
			myTransform.localPosition=Vector3.Lerp(myTransform.localPosition,Vector3.zero,Time.deltaTime*5);
			myTransform.localRotation=Quaternion.Lerp(myTransform.localRotation,myTransform.parent.localRotation,Time.deltaTime*20);
		}
		else{
			myTransform.Rotate(Vector3.up*Time.deltaTime*20);
			myTransform.localEulerAngles=new Vector3(270,myTransform.localEulerAngles.y,0);
		}
	}
}
