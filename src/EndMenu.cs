/*
 * Wires the play-again button so a click loads the scene named Scene-001 and the game starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndMenu : MonoBehaviour
{
    public Button playAgainButton;

    void Start()
    {
        playAgainButton.GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        SceneManager.LoadScene("Scene-001");
    }
}
