/*
 * Keeps the camera at a fixed offset from the player in LateUpdate. While following is off, the
 * offset is measured again each frame, so turning following back on causes no jump.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject player;
	public Vector3 offset;
	public bool followPlayer = true;

	void Start () {
		offset = transform.position - player.transform.position;
	}

	void Update () {
		if (!followPlayer) {
			offset = transform.position - player.transform.position;
		}
	}

	void LateUpdate () {
		if (followPlayer) {
			transform.position = player.transform.position + offset;
		} else {
			offset = transform.position - player.transform.position;
		}
	}
}
