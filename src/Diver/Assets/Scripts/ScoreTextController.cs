using UnityEngine;
using UnityEngine.UI;

public class ScoreTextController : MonoBehaviour
{
    bool StartHiding;

    // Text object to show in level.
    Text textObject;
    // Alpha value of text.
    float textObjectAlpha = 1.0f;

    void Awake()
    {
        // Get UI Text component.
        textObject = GetComponent<Text>();
    }

    // Show correct score.
    public void ShowScore(string DisplayText, Color rgbColour)
    {
        textObject.text = DisplayText;
        textObject.color = rgbColour;
        // Begin hiding animation after 1 second.
        Invoke("HideScore", 1.0f);
    }

    void Update()
    {
        // Check if hidng animation has begun.
        if (StartHiding)
        {
            // Get the alpha value.
            Color tempColor = textObject.color;
            if (textObject.color.a > 0.0f)
            {
                // Lower transparency to 0.
                textObjectAlpha -= 0.1f;
                tempColor.a = textObjectAlpha;
                textObject.color = tempColor;
            }
            else
            {
                // Destroy object once animation has completed.
                Destroy(gameObject);
            }
        }
    }

    // Hide score in world.
    void HideScore()
    {
        StartHiding = true;
    }
}
