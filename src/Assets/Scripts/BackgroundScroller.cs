/*
 * Scrolls the texture of a renderer's shared material. Vertical scrolling eases toward a target
 * speed that other code sets, horizontal scrolling follows time, and the starting offset is
 * restored when the component is disabled.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {
	public float verticalScrollSpeed;
	public bool scrollVertically;
	public float horizontalScrollSpeed;
	public bool scrollHorizontally;

	public float desiredVerticalScrollSpeed;

	float _pos = 0;
	Vector2 savedOffset;

	void Start () {
		savedOffset = GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");

		desiredVerticalScrollSpeed = verticalScrollSpeed;
	}
	void Update () {

        Debug.Log("Fall Speed - " + desiredVerticalScrollSpeed.ToString());
		if (scrollVertically) {

			// Closes 3% of the gap each frame: going from −0.25 toward −0.5, the first step gives
			// −0.2575.
			verticalScrollSpeed += (desiredVerticalScrollSpeed - verticalScrollSpeed) * 0.03f;

			_pos += verticalScrollSpeed * Time.deltaTime;

			Vector2 offset = new Vector2 (0, _pos);

			GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
		}

		if (scrollHorizontally) {
			float x = Mathf.Repeat(Time.time * horizontalScrollSpeed, 1);
			Vector2 offset = new Vector2(x, 0);
			// When both flags are set, this horizontal offset replaces the vertical one written
			// above.
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
		}

	}
	void OnDisable(){
		GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
	}

}
