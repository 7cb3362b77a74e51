/*
 * Lets the player aim and strike a golf ball: holding the left mouse button winds the club back,
 * and releasing turns the hold time into a forward force. The input flag gates shots; it is
 * cleared for a second at start and for about four seconds after each hit, while StopBall halts
 * the ball and turns it to the camera's heading. Each hit raises score and sends it to
 * GameplayManager, whose labels also receive the finish messages. Reaching the cup or maxScore
 * loads the next build index, while going out of bounds or pressing r reloads the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GolfBall : MonoBehaviour
{
    public Transform aimarrow;
    public Transform club;
    public Camera maincam;
    public float holdDownStartTime;
    public int score;
    public int maxScore;
    public const float MAX_FORCE = 400f;
    public GameplayManager gameplayManager;
    public Text scoreText;
    public Image finishImage;
    public Image scoreImage;
    public AudioClip gameOverSound;

    private int sceneIndex;

    /// <summary>
    /// Within this class, only ShowArrowClub and StopBall change this flag, and each turns it back
    /// on at the same moment it shows the arrow and club again.
    /// </summary>
    public bool input = true;


    private void Awake()
    {
        gameplayManager = FindObjectOfType<GameplayManager>();
    }
    void Start()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        finishImage.GetComponent<Image>().enabled = false;
        aimarrow.GetComponent<Renderer>().enabled = false;
        club.GetComponent<Renderer>().enabled = false;
        StartCoroutine(ShowArrowClub());
    }

    // Update is called once per frame
    void Update()
    {
        // A shot needs both this flag and a closed pause menu, and FindObjectOfType needs a Menu
        // in the scene.
        if(input && !FindObjectOfType<Menu>().menuOnOff)
        {
            if (Input.GetMouseButtonDown(0))
            {
                holdDownStartTime = Time.time;
            }

            if (Input.GetMouseButton(0))
            {
                // Winds the club back 30 degrees per second of holding, so one second gives -30;
                // past 1.5 seconds the angle stays pinned at -45.
                float timeDiff = (Time.time - holdDownStartTime) * -30;
                if(timeDiff > -45)
                {
                    club.transform.localRotation = Quaternion.Euler(0, -90, timeDiff);
                }
                else
                {
                    club.transform.localRotation = Quaternion.Euler(0, -90, -45);
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                float timeDiff = Time.time - holdDownStartTime;
                club.transform.localRotation = Quaternion.Euler(0, -90, 0);
                Hit(CalculateHoldDownForce(timeDiff));
            }
        }
        


        // Horizontal mouse motion turns the ball 0.7 degrees per frame in either direction,
        // whether or not input is set or the menu is open.
        if(Input.GetAxis("Mouse X") > 0)
        {
            transform.Rotate(0, 0.7f, 0);
        }
        if (Input.GetAxis("Mouse X") < 0)
        {
            transform.Rotate(0, -0.7f, 0);
        }
        // Checked every frame; an exact match hides the score panel and loads the next build index
        // after two seconds.
        if (score == maxScore)
        {
            StartCoroutine(ShowMaxScore());
        }
        if (Input.GetKey("r"))
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }

    void LateUpdate()
    {
        // Copying the ball's velocity onto the camera's Rigidbody makes the camera travel with the
        // ball, so the camera needs a Rigidbody.
        maincam.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;

        if (Input.GetKey("e"))
        {
            // The e and q keys orbit the camera around the ball at 70 degrees per second, in
            // opposite directions.
            maincam.transform.RotateAround(transform.position, -Vector3.up, 70 * Time.deltaTime);
        }
        if (Input.GetKey("q"))
        {
            maincam.transform.RotateAround(transform.position, Vector3.up, 70 * Time.deltaTime);
        }
    }


    /// <summary>
    /// Maps hold time linearly to force, with full strength at 2 seconds: 0.5 s gives 100, 1 s
    /// gives 200, and 3 s clamps to 400.
    /// </summary>
    private float CalculateHoldDownForce(float holdTime)
    {
        float maxHoldDownTime = 2f;
        return Mathf.Clamp01(holdTime/maxHoldDownTime)*MAX_FORCE;
    }

    public void Hit(float playForce)
    {
        
        score++;
        gameplayManager.UpdateScore(score);
        
        aimarrow.GetComponent<Renderer>().enabled = false;
        club.GetComponent<Renderer>().enabled = false;
        // The force acts along the ball's local forward axis, so the ball's yaw decides the
        // direction of the shot.
        GetComponent<Rigidbody>().AddRelativeForce(0, 0, playForce);
        
        StartCoroutine(StopBall());
    }

    void OnTriggerEnter(Collider other)
    {
        // Matches on the other object's name, so the cup and bounds colliders must carry these
        // exact names.
        if (other.name == "cup")
        {
            StartCoroutine(ShowScore());
        }
        if (other.name == "outofbounds")
        {
            StartCoroutine(OutOfBounds());
        }
    }

    IEnumerator OutOfBounds()
    {

        scoreImage.GetComponent<Image>().enabled = false;
        scoreText.GetComponent<Text>().enabled = false;
        finishImage.GetComponent<Image>().enabled = true;
        
        gameplayManager.OutOfBounds();
        
        yield return new WaitForSeconds(2);
        // Reloading the same scene restarts the hole with a fresh score.
        SceneManager.LoadScene(sceneIndex);
        

    }

    IEnumerator ShowScore()
    {

        scoreImage.GetComponent<Image>().enabled = false;
        scoreText.GetComponent<Text>().enabled = false;
        finishImage.GetComponent<Image>().enabled = true;
        gameplayManager.UpdateFinishScore(score);
            yield return new WaitForSeconds(2);
            // Moves to the next scene in build order, so every hole needs a scene at the following
            // index.
            SceneManager.LoadScene(sceneIndex + 1);
    }
    
    IEnumerator ShowMaxScore()
    {

        scoreImage.GetComponent<Image>().enabled = false;
        scoreText.GetComponent<Text>().enabled = false;
        finishImage.GetComponent<Image>().enabled = true;
        gameplayManager.UpdateMaxScore();

        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(sceneIndex + 1);
    }

    IEnumerator StopBall()
    {
        input = false;
        yield return new WaitForSeconds(4f);
        // Velocity is zeroed twice, 0.02 seconds apart, and all constraints are frozen and then
        // released, so the ball rests before it is turned.
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.02f);
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // Giving the ball the camera's heading sends the next relative-force hit where the camera
        // looks, and clears pitch and roll.
        transform.localEulerAngles = new Vector3(0, maincam.transform.eulerAngles.y, 0);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        aimarrow.GetComponent<Renderer>().enabled = true;
        club.GetComponent<Renderer>().enabled = true;
        input = true;
    }

    IEnumerator ShowArrowClub()
    {
        // Keeps shots blocked for the first second, until the arrow and club appear.
        input = false;
        yield return new WaitForSeconds(1);
        aimarrow.GetComponent<Renderer>().enabled = true;
        club.GetComponent<Renderer>().enabled = true;
        input = true;
    }

}
