using UnityEngine;

public class CameraUtil : MonoBehaviour {

	public Transform cityHome;
	
	void Awake() {
		// Set in Awake so the 30 degree view applies before the first frame.
		GetComponent<Camera>().fieldOfView = 30;
	}

	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		// Orbits cityHome around the world up axis at 15 degrees per second, one full turn every
		// 24 seconds.
		transform.RotateAround (cityHome.position, new Vector3 (0, 1, 0), 15 * Time.deltaTime);	
	}
}
