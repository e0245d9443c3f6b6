using UnityEngine;
using UnityEngine.UI;

public class Scene_Control : MonoBehaviour {
    public bool IsListening;
    public Vector3 player_position;
    public float player_y_rotation;

    private int numCharacters;                      //Total number of characters to spawn
    private int numAndroids;                        //Number of androids to spawn. Currently randomly generated 10-19
    private GameObject Human;
    private GameObject Robot;
    public int RemainingCharacters;            //Number of characters to spawn - androids that have been killed - humans that have been killed
    public int AndroidKillCount, HumanKillCount;            //androids and humans killed
    private GameObject[] Spawners;
    private BoxCollider spawnCollider;
    private GameObject ui, text;
    /// <summary>
    /// Float so the android fraction below divides in floating point, not integers.
    /// </summary>
    private float AndroidCount;
    public bool EndGame;

    // Use this for initialization
    void Start () {
        ui = GameObject.FindGameObjectWithTag("UI");
        text = GameObject.FindGameObjectWithTag("Text");
        ui.SetActive(false);
        float androidFraction;
        int i = 0;
        numCharacters = 250;
        RemainingCharacters = numCharacters;
        AndroidKillCount = 0;
        HumanKillCount = 0;
	    // Seed comes from time since startup, in hundredths of a second.
	    Random.seed = (int)(Time.time * 100);
	    // Int Range excludes the max, giving 10 to 19.
	    numAndroids = Random.Range(10, 20);
        Human = GameObject.FindGameObjectWithTag("Human");
        Robot = GameObject.FindGameObjectWithTag("Robot");
        Spawners = GameObject.FindGameObjectsWithTag("Spawner");
        while(i < numCharacters)        //While we have not exceeded the number of characters
	    {
	        androidFraction = (numAndroids - AndroidCount) / (numCharacters - i);       //Fraction of androids w.r.t. remaining characters to instantiate
            int rdm_idx = Random.Range(0, Spawners.Length);      //Pick a random spawner
            spawnCollider = Spawners[rdm_idx].GetComponent<BoxCollider>();
	        Vector3 spawnPoint = spawnCollider.transform.position;
	        // The spawner's scale is used as its box size, half the scale either side of its
	        // centre; height is fixed at 1.7.
	        Vector3 randomPos = new Vector3(Random.Range(spawnPoint.x - Spawners[rdm_idx].transform.localScale.x/2, Spawners[rdm_idx].transform.position.x + Spawners[rdm_idx].transform.localScale.x/2), 1.7f,
	        Random.Range(Spawners[rdm_idx].transform.position.z - Spawners[rdm_idx].transform.localScale.z/2, Spawners[rdm_idx].transform.position.z + Spawners[rdm_idx].transform.localScale.z/2));    //spawn characters at random points within the chosen spawner
	        Quaternion randomRot = Quaternion.Euler(0f, Random.Range(0, 360), 0f);      //give the character a random rotation
	        float diceRoll = Random.Range(0, 100);                      //roll a dice to determine whether it will be a Robot or Human
	        // diceRoll is an int 0..99 compared with fraction*1000. For example, 15 androids over
	        // 250 slots gives 60, a 60% chance. Once remaining androids equal remaining slots the
	        // fraction is 1 and a robot is certain, so exactly numAndroids androids spawn.
	        if(diceRoll < androidFraction*1000)                        //Robot should be chosen w a weighting of the calculated fraction
	        {
	            // Robots spawn unrotated; only humans get randomRot.
	            Instantiate(Robot, randomPos, Quaternion.identity);     //instantiate a Robot
	            AndroidCount++;
	        }
	        else
            {
                Instantiate(Human, randomPos, randomRot);               //instantiate a human
	        }
            i++;
	    }
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (EndGame == true)
        {
            // Runs every frame while EndGame is true, not once.
            Invoke("EndCalculations", 0f);
        }
    }

    void EndCalculations()
    {
        // Killing every android scores 100, each human costs 5, clamped to 0..100. For example, 15
        // androids with 12 killed and 2 humans gives 80 - 10 = 70, a C, since each grade needs
        // strictly more than its bound.
        float KillShot = 100f / AndroidCount;
        float KillReal = 5f;
        float Final = 0;
        Final = Final + (KillShot * AndroidKillCount);
        Final = Final - (KillReal * HumanKillCount);
        if (Final > 100f)
        {
            Final = 100;
        }
        else if (Final < 0)
        {
            Final = 0;
        }
        ui.SetActive(true);
        if (Final > 80)
        {
            text.GetComponent<Text>().text = "A";
        }
        else if (Final > 70)
        {
            text.GetComponent<Text>().text = "B";
        }
        else if (Final > 60)
        {
            text.GetComponent<Text>().text = "C";
        }
        else if (Final > 50)
        {
            text.GetComponent<Text>().text = "D";
        }
        else
        {
            text.GetComponent<Text>().text = "F";
        }
    }
}
