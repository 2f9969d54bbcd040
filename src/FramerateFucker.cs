/*
 * Makes a camera render in bursts. Update counts frames, and once the count reaches a random
 * delay, SetFrame enables the camera, picks a new delay, waits one frame, then disables the camera
 * and resets the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FramerateFucker : MonoBehaviour
{
    Camera cam;

    [SerializeField] private int minFrameDelay;
    [SerializeField] private int maxFrameDelay;

    int frameCount;
    int frameDelay;

    void Start()
    {
        cam = GetComponent<Camera>();
        // Random.Range with ints excludes the maximum, so the delay runs from minFrameDelay up to
        // maxFrameDelay minus one.
        frameDelay = Random.Range(minFrameDelay, maxFrameDelay);
        
    }

    
    void Update()
    {
        if (frameCount >= frameDelay)
        {
            StartCoroutine("SetFrame");
        }
        else
        {
            frameCount++;
        }
        
    }

    IEnumerator SetFrame()
    {
        cam.enabled = true;
        frameDelay = Random.Range(minFrameDelay,maxFrameDelay);
        yield return null;
        cam.enabled = false;
        frameCount = 0;
    }
}
