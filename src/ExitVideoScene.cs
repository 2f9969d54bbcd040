/*
 * Loads the scene at build index SceneToLoad once a wait equal to the length of the attached
 * VideoPlayer's clip has passed since Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class ExitVideoScene : MonoBehaviour
{
    public int SceneToLoad;
    private VideoPlayer player;
    void Start()
    {
        player = GetComponent<VideoPlayer>();
        StartCoroutine("TrackVideo");
    }

    IEnumerator TrackVideo()
    {
        yield return new WaitForSeconds((float)player.clip.length);
        SceneManager.LoadScene(SceneToLoad);
    }
   
}
