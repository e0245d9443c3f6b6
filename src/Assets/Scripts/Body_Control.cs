/*
 * Plays a character's voice cue while the player's trigger collider overlaps this body and
 * Scene_Control reports listening, with volume set by how directly the player faces the body;
 * otherwise the cue is muted. Start caches the Scene_Control on the GameController-tagged object,
 * so that object must exist before any trigger event. Each overlapping frame the body is also
 * yawed about the y axis. Player position and yaw come from fields that PlayerScript writes every
 * Update.
 */
using UnityEngine;

public class Body_Control : MonoBehaviour {

    private GameObject sceneController;
    private Scene_Control sceneScript;
    private AudioSource audioSource;
    public int designation;                      //0 = human, 1 = android, 2 = corpse, 3 = response man

    // Use this for initialization
    void Start () {
        sceneController = GameObject.FindGameObjectWithTag("GameController");
        sceneScript = sceneController.GetComponent<Scene_Control>();
        audioSource = GetComponent<AudioSource>();
        // A random pitch in 0..1 for each body makes the voices differ from one another.
        audioSource.pitch = Random.Range(0f, 1f);
    }
    
    // Update is called once per frame
    void Update () {
	    
	}

    //Play sound if character enters player's interaction collider
    void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            float dx, dz, angle, fi, x, z;
            if (sceneScript.IsListening)
            {
                x = sceneScript.player_position.x;
                z = sceneScript.player_position.z;
                dx = x - transform.position.x;
                dz = z - transform.position.z;
                // Builds a compass bearing of the player from this body in 0..360, with 0 along +z
                // and increasing toward +x; for dx=1, dz=1 it gives 90-45=45, and for dx=-1, dz=1
                // it gives 270+45=315. The axis cases avoid dividing by a zero dx.
                if (dx > 0)
                {
                    if (dz > 0)
                    {
                        angle = 90 - Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                    }
                    else if (dz < 0)
                    {
                        angle = 90 + Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                    }
                    else
                    {
                        angle = 90;
                    }
                }
                else if (dx < 0)
                {
                    if (dz > 0)
                    {
                        angle = 270 + Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                    }
                    else if (dz < 0)
                    {
                        angle = 270 - Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                    }
                    else
                    {
                        angle = 270;
                    }
                }
                else
                {
                    if (dz >= 0)
                    {
                        angle = 0;
                    }
                    else
                    {
                        angle = 180;
                    }
                }
                fi = sceneScript.player_y_rotation;
                // Absolute difference between the player's yaw and that bearing, folded into
                // 0..180; a yaw of 350 against a bearing of 10 gives 340, then 20.
                if (fi > angle)
                {
                    fi = fi - angle;
                }
                else
                {
                    fi = angle - fi;
                }
                if (fi > 180)
                {
                    fi = 360 - fi;
                }

                // Volume equals (1 - cos fi)/2: 0 when fi is 0 (the player is turned away from the
                // body), 0.5 at 90, and 1 at 180 (the player faces the body).
                audioSource.volume = 1 - (Mathf.Cos(fi * Mathf.Deg2Rad) + 1) / 2;

                if (audioSource.isPlaying == false)
                {
                    audioSource.Play();
                    audioSource.mute = false;
                }
            }
            else
            {
                audioSource.mute = true;
                audioSource.Stop();
            }
            // The same bearing math with dx and dz reversed gives the direction from the player to
            // the body; it runs whether or not the player is listening.
            x = transform.position.x;
            z = transform.position.z;
            dx = x - sceneScript.player_position.x;
            dz = z - sceneScript.player_position.z;
            if (dx > 0)
            {
                if (dz > 0)
                {
                    angle = 90 - Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                }
                else if (dz < 0)
                {
                    angle = 90 + Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                }
                else
                {
                    angle = 90;
                }
            }
            else if (dx < 0)
            {
                if (dz > 0)
                {
                    angle = 270 + Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                }
                else if (dz < 0)
                {
                    angle = 270 - Mathf.Atan(Mathf.Abs(dz) / Mathf.Abs(dx)) * Mathf.Rad2Deg;
                }
                else
                {
                    angle = 270;
                }
            }
            else
            {
                if (dz >= 0)
                {
                    angle = 0;
                }
                else
                {
                    angle = 180;
                }
            }
            transform.rotation = Quaternion.Euler(0, angle, 0);
        }
     }

    //Destroy body upon death
    public void Despawn()
    {
        // Passes this component rather than gameObject, so Destroy removes only the Body_Control
        // script.
        Destroy(this);
    }

    //Stop playing on exit of collider
    void OnTriggerExit(Collider collision)
    {
        // There is no tag check here, so any collider leaving the trigger silences the body.
        audioSource.mute = true;
        audioSource.Stop();
    }
}
