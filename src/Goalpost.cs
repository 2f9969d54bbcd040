/*
 * End-of-level goal sign. When a ShitSonicController leaves its trigger, setResultState locks the
 * player's movement, stops the music and starts the sign turning about y toward RotationAngle.
 * After jingleStartDelay it sets the player's result state and plays the clear jingle once. When
 * the jingle ends, it fades in the FadeOut sprite's alpha over about jingleEndDelay seconds, then
 * loads NextScene unless that name is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Goalpost : MonoBehaviour
{
    bool active = false;
    [SerializeField] private Transform SignRotation;
    [SerializeField] private float RotationAngle;
    [SerializeField] private float RotationSpeed;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioClip clearJingle;
    [SerializeField] private float jingleStartDelay;
    [SerializeField] private float jingleEndDelay;
    [SerializeField] private SpriteRenderer FadeOut;
    [SerializeField] private string NextScene;
    
    private ShitSonicController player;

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Slerping from the current rotation gives an easing turn that slows as it nears the
            // target angle.
            SignRotation.localRotation = Quaternion.Slerp(SignRotation.localRotation, Quaternion.Euler(new Vector3(0,RotationAngle,0)), Time.deltaTime * RotationSpeed);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        
        if (other.gameObject.TryGetComponent<ShitSonicController>(out player))
        {
            StartCoroutine("setResultState");
        }

    }

    IEnumerator setResultState()
    {
        player.LockMovement = true;
        active = true;
        musicSource.Stop();
        musicSource.loop = false;
        yield return new WaitForSeconds(jingleStartDelay);
        player.ResultState = true;
        musicSource.clip = clearJingle;
        musicSource.Play();
        yield return new WaitForSeconds(clearJingle.length);
        float alpha = 0;
        float fadeTime = 0;
        while(fadeTime < 1)
        {
            
            fadeTime += (Time.deltaTime/jingleEndDelay);
            // Lerps from the previous alpha with a growing factor, so alpha reaches 1 when
            // fadeTime hits 1; for example, jingleEndDelay 2 at 60 fps adds about 0.008 to
            // fadeTime per frame.
            alpha = Mathf.Lerp(alpha, 1, fadeTime);
            Color color = FadeOut.color;
            color.a = alpha;
            FadeOut.color = color;
            yield return null;
            if(fadeTime >= 1)
            {
                break;
            }
        }
        if(NextScene != "")
            SceneManager.LoadScene(NextScene);


    }

}
