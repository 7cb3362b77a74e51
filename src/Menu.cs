/*
 * Runs a pause menu toggled by Escape: menuOnOff, which GolfBall reads to block shots, flips at
 * once. While the flag is set, the ball's Rigidbody is frozen every frame; otherwise all its
 * constraints are cleared every frame, which also clears any constraint set elsewhere. The restart
 * button loads build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public Canvas menu;
    public Button restartButton;
    public bool menuOnOff;
    public Transform golfBall;

    void Start()
    {
        restartButton.GetComponent<Button>().onClick.AddListener(TaskOnClick);
        menu.GetComponent<Canvas>().enabled = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // One toggle per press; the 0.2 second delay only affects the canvas.
            StartCoroutine(ShowMenu());
        }
        if(menuOnOff)
        {
            golfBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        }
        else
        {
            golfBall.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
    }

    IEnumerator ShowMenu()
    {
        menuOnOff = !menuOnOff;
        yield return new WaitForSeconds(0.2f);
        menu.GetComponent<Canvas>().enabled = menuOnOff;
    }

    void TaskOnClick()
    {
        SceneManager.LoadScene(0);
    }
}
