/*
 * Keeps this object at a wheel's ground contact point and switches a skid-mark object on while the
 * wheel slides sideways.
 */
using UnityEngine;

[System.Serializable]
public class SkidMarks : MonoBehaviour {
	
	public WheelCollider CorrespondingCollider;
	
	public GameObject skidMarkPrefab;
	
	// Use this for initialization
	void Start () {
		skidMarkPrefab.gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		RaycastHit hit = new RaycastHit();
		// The ray reaches suspension travel plus radius. On a hit the object sits one radius above
		// the ground point, otherwise at full suspension extension.
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// did we hit anything?
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, (CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius) ) ) 
		{
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		
		else
		{
			transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}
		
		
		WheelHit CorrespondingGroundHit = new WheelHit();
		CorrespondingCollider.GetGroundHit( out CorrespondingGroundHit );
		
		// Two thresholds give hysteresis: slip above 0.8 turns marks on, slip at or below 0.75
		// turns them off, and slip in between keeps the current state.
		if ( Mathf.Abs( CorrespondingGroundHit.sidewaysSlip ) > 0.8f )
		{
			// slipping!
			skidMarkPrefab.gameObject.active = true;
			
			
		} 
		
		else if ( Mathf.Abs( CorrespondingGroundHit.sidewaysSlip ) <= 0.75f )
		{
			skidMarkPrefab.gameObject.active = false;
		}
	}
}
