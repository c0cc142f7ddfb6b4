using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Debug helper: the right arrow key raises the checkpoint level and reloads the main scene to skip
/// ahead.
/// </summary>
public class JMR : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            // The level is raised before the reload so the reloaded scene reads the new value.
            GamePref.sInstance.CheckpointLevel++;
            SceneManager.LoadScene("main");
        }

    }
}
