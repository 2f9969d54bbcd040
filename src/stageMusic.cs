/*
 * Declares a MonoBehaviour whose Start and Update methods are both empty.
 */
using UnityEngine;

public class stageMusic : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
