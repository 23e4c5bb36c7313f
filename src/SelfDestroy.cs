using UnityEngine;

/// <summary>
/// Removes its own object timeDelay seconds after Start; zero removes it at the end of the frame.
/// </summary>
public class SelfDestroy : MonoBehaviour{

	public float timeDelay;

	// Use this for initialization
	void Start()
    {        
		Destroy(this.gameObject, timeDelay);
	}
}
