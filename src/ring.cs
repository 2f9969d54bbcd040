/*
 * Spins the object to a random orientation at a fixed rate until the first 2D trigger contact,
 * which hides it, plays its sound and ends the spinning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ring : MonoBehaviour
{
    [SerializeField]
    private float Framerate;
    /// <summary>
    /// Cleared on first contact, so later contacts do nothing and the loop exits.
    /// </summary>
    bool active = true;
    void Start()
    {
        StartCoroutine("SetRotation");
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (active)
        {
            GetComponent<Renderer>().enabled = false;
            GetComponent<AudioSource>().Play();
            active = false;
        }
    }
    IEnumerator SetRotation()
    {
        while (active)
        {
            float x = Random.Range(-180f, 180f);
            float y = Random.Range(-180f, 180f);
            float z = Random.Range(-180f, 180f);
            Vector3 v = new Vector3(x, y, z);
            transform.rotation = Quaternion.Euler(v);
            // A Framerate of 20 gives a 0.05 s pause.
            float wait = 1f / Framerate;
            yield return new WaitForSeconds(wait);
        }
    }
}
