/*
 * Pops the object in by scaling it from zero up to 1.25, then settling back to 1, after which the
 * component disables itself.
 */
using UnityEngine;

public class ScaleFadeIn : MonoBehaviour 
{
	private int Status;
	private float speed;
	private float speedValue = 0.08f;
	private Vector3 StartScale = Vector3.zero;
	private Vector3 TargetScale = Vector3.one * 1.25f;

	void Start () 
	{
		transform.localScale = StartScale;
	}
	void Update () 
	{
		// Steps advance per frame rather than per second, so the pop lasts longer at lower frame
		// rates.
		speed += speedValue;
		transform.localScale = Vector3.Lerp( StartScale, TargetScale, speed );

		if( speed >= 1 )
		{
			speed = 0;
			StartScale = Vector3.one * 1.25f;
			TargetScale = Vector3.one;
			speedValue = 0.1f;
			Status += 1;

			if( Status == 2 ) 
				enabled = false;
		}
	}
}
