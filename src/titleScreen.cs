/*
 * Loads the scene named in the Inspector when the configured start key is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class titleScreen : MonoBehaviour
{

    [SerializeField] private string SceneToLoad;

    [SerializeField] private string startKey;

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down.
        if(Input.GetKeyDown(startKey))
        {
            SceneManager.LoadScene(SceneToLoad);
        }
    }
}
