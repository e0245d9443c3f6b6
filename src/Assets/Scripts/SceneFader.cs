using UnityEngine;

public class SceneFader : MonoBehaviour {

    public float fadeSpeed = 1.5f;          // Speed that the screen fades to and from black.

    private bool sceneStarting = true;      // Whether or not the scene is still fading in.

    /// <summary>
    /// Sized once, so a later screen resize is not covered.
    /// </summary>
    void Awake ()
    {
        // Set the texture so that it is the the size of the screen and covers it.
        guiTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    void Update ()
    {
        // If the scene is starting...
        if(sceneStarting)
            // ... call the StartScene function.
            StartScene();
    }

    /// <summary>
    /// Lerp by fadeSpeed * deltaTime approaches clear exponentially and never reaches it, hence the
    /// 0.05 alpha cutoff. At 60 fps alpha drops by 2.5% of its value per frame.
    /// </summary>
    void FadeToClear ()
    {
        // Lerp the colour of the texture between itself and transparent.
        guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    void StartScene ()
    {
        // Fade the texture to clear.
        FadeToClear();
        
        // If the texture is almost clear...
        if(guiTexture.color.a <= 0.05f)
        {
            // ... set the colour to clear and disable the GUITexture.
            guiTexture.color = Color.clear;
            guiTexture.enabled = false;
            
            // The scene is no longer starting.
            sceneStarting = false;
        }
    }
}
