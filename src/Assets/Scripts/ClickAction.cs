/*
 * On a UI click, deactivates up to two objects and then activates up to two, skipping empty slots.
 * Clicks are ignored while clickDisabled is set, and it starts true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickAction : MonoBehaviour, IPointerClickHandler {
	public GameObject showObject1;
	public GameObject showObject2;
	public GameObject hideObject1;
	public GameObject hideObject2;
	public bool clickDisabled = true;

	public void OnPointerClick(PointerEventData eventData){
		if (clickDisabled) {
			return;
		}
		if (hideObject1) {
			hideObject1.SetActive (false);
		}
		if (hideObject2) {
			hideObject2.SetActive (false);
		}
		if (showObject1) {
			showObject1.SetActive (true);
		}
		if (showObject2) {
			showObject2.SetActive (true);
		}
	}
}
