/*
 * Removes this component once its assigned ring object has been destroyed.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

	public GameObject ringObject;

	void Start () {
		
	}
	void Update () {
		if (!ringObject) {
			Destroy (this);
		}
	}
}
