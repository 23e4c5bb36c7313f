using UnityEngine;

/// <summary>
/// Has no behaviour; only the component on an object exists.
/// </summary>
public class ZombieCollisionDetection : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
