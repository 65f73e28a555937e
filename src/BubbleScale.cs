/*
 * Wobbles x and y scale out of phase around the starting x scale, by up to 0.05 times strength,
 * from a random start angle.
 */
using UnityEngine;

public class BubbleScale : MonoBehaviour {
	
	public float strength=1;
	private Transform myTransform;
	private float ang;
	private float scale;
	
	void Start () {
		myTransform=transform;
		scale=myTransform.localScale.x;
		ang=Random.Range(0,360);
	}
	
	void Update () {
		myTransform.localScale=new Vector3(scale+(Mathf.Sin(ang)*0.05f*strength),scale+(Mathf.Cos(ang)*0.05f*strength),scale);
		ang+=Time.deltaTime*5;
	}
}
