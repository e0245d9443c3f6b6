/*
 * Reads player input each frame and writes the results into the shared Scene_Control: holding
 * Listen sets IsListening, Escape or Fire2 set EndGame, and Fire1 fires a ray from the screen
 * center that kills a Human or Robot within 0.25 units. It also publishes the player's position
 * and yaw, which Body_Control reads in its trigger callbacks. Once EndGame is true, input handling
 * and publishing stop, and only Escape, which quits, is checked.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

    private GameObject sceneController, trapHole;
    private Scene_Control sceneScript;
    private GameObject cameraObject;
    private Camera camera;

    // Use this for initialization
    void Start () {
        sceneController = GameObject.FindGameObjectWithTag("GameController");
        sceneScript = sceneController.GetComponent<Scene_Control>();
        cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        camera = cameraObject.GetComponent<Camera>();
        trapHole = GameObject.FindGameObjectWithTag("Trap Hole");
	}
    
    // Update is called once per frame
    void Update () {
        if (sceneScript.EndGame == false)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                sceneScript.EndGame = true;
            }

            //Set whether player is listening
            if (Input.GetButtonDown("Listen"))
            {
                sceneScript.IsListening = true;
            }
            if (Input.GetButtonUp("Listen"))
            {
                sceneScript.IsListening = false;
            }
            if (Input.GetButtonDown("Fire2"))
            {
                sceneScript.EndGame = true;
            }
            if (Input.GetButtonDown("Fire1"))
            {
                RaycastHit hit;
                Ray ray = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.5f));  //For accuracy, hardcoded aim from center of screen
                if (Physics.Raycast(ray, out hit))
                {
                    Transform target = hit.transform;
                    if (target.tag == "Human" || target.tag == "Robot")
                    {
                        Debug.Log(hit.distance);
                        if (hit.distance <= 0.25f)      //If shot at within 0.25 meters, kill character
                        {
                            // Disabling the collider first keeps later raycasts from hitting the
                            // same target during the 3-second destroy delay and counting the kill
                            // twice.
                            hit.collider.enabled = false;
                            Destroy(hit.transform.gameObject, 3);
                            // Moves the single Trap Hole object to the victim's x and z, so each
                            // kill relocates it.
                            trapHole.transform.position = new Vector3(target.position.x, 0.995f, target.position.z);
                            sceneScript.RemainingCharacters--;
                            if (target.tag == "Human")
                            {
                                sceneScript.HumanKillCount++;
                            }
                            else
                            {
                                sceneScript.AndroidKillCount++;
                            }
                        }
                    }
                }
            }
            
            //Set player's position and rotation in scene controller for use by other characters
            sceneScript.player_position = transform.position;
            // These lines run after the shooting code in the same frame, including the frame on
            // which Escape or Fire2 sets EndGame.
            sceneScript.player_y_rotation = transform.eulerAngles.y;
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
