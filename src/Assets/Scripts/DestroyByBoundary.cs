/*
 * Destroys whatever leaves this boundary trigger except the object named Player. A ring clone also
 * takes its arrow objects with it, and if it was never collected it is reported through
 * RingDestroyed.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour {
	public GameObject arrowGenL;
	public GameObject arrowGenR;
	public GameObject playerObj;
	public PlayerScore playerScore;
    Ring ring;

    void OnTriggerExit2D (Collider2D collision) {
		// Rings are recognised by their instantiated clone name.
		if (collision.gameObject.name == "Ring(Clone)") {
            ring = collision.gameObject.GetComponent<Ring>();
            GameObject arrowObject = ring.ArrowObject;
            GameObject leftArrow = ring.leftArrow;
            GameObject rightArrow = ring.rightArrow;
            if (arrowObject) {
                Destroy(arrowObject);
            }
            if (leftArrow) {
                Destroy(leftArrow);
            }
            if (rightArrow) {
                Destroy(rightArrow);
            }
            if (ring.isCollected == false) {
                playerScore.RingDestroyed();
            }
			
			Destroy (collision.gameObject);
		}
		if (collision.gameObject.name != "Player") {
			Destroy (collision.gameObject);
		}
	}
}
