using UnityEngine;

/// <summary>
/// Brightness falls with distance, clamped to 10..100 units; strength 4 gives 0.4 at 10 or closer
/// and 0.04 at 100 or beyond.
/// </summary>
public class DimFlares : MonoBehaviour {
	public float strength = 4.0f;
		
	void Start () 
	{
		
	}
		
	void Update () 
	{
		// Gets the 1st camera of the scene tagged MainCamera
		if(Camera.main != null ){
		
			// Computes the distance between the camera and the flare 
			float distance = Mathf.Clamp(Vector3.Distance(Camera.main.transform.position, transform.position), 10.0f, 100.0f);
	   
			// Set the brightness of the lens flare
			gameObject.GetComponent<LensFlare>().brightness = this.strength/distance;
			
		}
	}
}
