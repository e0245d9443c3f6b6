using UnityEngine;

public class StartButtonScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartGameButton()
    {
        // Loads by name, so main_scene must be listed in the build settings.
        Application.LoadLevel("main_scene");
    }
}
