using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{

    public Image splashImage;               // Gradient image to fade in/out.
    public Image splashLogo;                // Logo image to fade in/out.
    float splashObjectAlpha = 1f;           // Initial transparency value of both images. Can use either tbh.
    bool StartHiding;                       // Can start fading.
    public GameObject mainCanvas;           
    public CanvasGroup mainCanvasGroup;     // Main Canvas to fade in once splash has finished. Starts at 0 transparency.


    

    void Start()
    {
        // Check if splash screen loaded before, only load once.
        if (GameInit.instance.splashLoaded)
        {
            splashLogo.enabled = false;
            mainCanvasGroup.alpha = 1;
            Destroy(gameObject);
        }
        else
        {
            GameInit.instance.splashLoaded = true;
            // Hide splash screen.
            StartCoroutine(HideSplash());
        }

    }

    void Update()
    {
        // Start Fading out images.
        if (StartHiding)
        {
            // Get current colour.
            Color tempColor1 = splashImage.color;
            Color tempColor2 = splashLogo.color;
            
            // Decrease alpha value.
            splashObjectAlpha -= 0.025f;
            // Set to a new alpha value.
            tempColor1.a = splashObjectAlpha;
            tempColor2.a = splashObjectAlpha;
            // Apply new colour.
            splashImage.color = tempColor1;
            splashLogo.color = tempColor2;
        }
        if(splashObjectAlpha <= 0)
            {
            // Stop fading and go to menu.
            StartHiding = false;
            StartCoroutine(ShowMenu());
        }
    }
    
    // Set canvas group alpha value to 1 at the end of splash.
     IEnumerator ShowMenu()
    {
        while (mainCanvasGroup.alpha < 1)
        {
            // Increase alpha in canvas group.
            mainCanvasGroup.alpha += 0.1f;
            yield return new WaitForSeconds(.01f);
        }
        // Destroy this object once finished.
        Destroy(gameObject);
    }

    IEnumerator HideSplash()
    {
        // Wait before starting splash hiding function.
        yield return new WaitForSeconds(2);
        StartHiding = true;
    }

}
