/*
 * Sizes a BoxCollider, once in Start, to cover an orthographic camera's view plus padding.
 */
using UnityEngine;

public class SizeColliderToCamera : MonoBehaviour {
	public Camera cameraToMatch;

	private BoxCollider myCollider;
	public Vector3 additionalSizing = Vector3.zero;
		
	public void Start () {
		myCollider = GetComponent<BoxCollider>();
		
		if(myCollider != null && cameraToMatch != null) {			
			float cameraHeight =  cameraToMatch.orthographicSize;
			// orthographicSize is half the view height. At size 5 on a 1920×1080 screen the
			// half-width is about 8.89, so the box is about 17.78 wide and 10 high before padding.
			float cameraWidth = cameraHeight*Screen.width/Screen.height;
			
			Vector3 sizing = Vector3.zero;
			
			sizing.x = cameraWidth*2.0f+additionalSizing.x;
			sizing.y = cameraHeight*2.0f+additionalSizing.y;	
			sizing.z = additionalSizing.z;
			
			myCollider.size = sizing;
		}
	}
}
