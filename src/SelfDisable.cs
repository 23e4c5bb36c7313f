/*
 * Hides its own object a set number of seconds after each time it is enabled.
 */
using UnityEngine;

public class SelfDisable : MonoBehaviour {

	public float disableAfterInterval;

	void OnEnable()
	{
		Invoke("DisableThisGameObject", disableAfterInterval);
	}

	void DisableThisGameObject()
	{
		this.gameObject.SetActive(false);
	}
}
