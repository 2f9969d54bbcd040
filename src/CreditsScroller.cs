/*
 * Scrolls a credits panel upward until its anchored y reaches targetY, waits EndDelay seconds,
 * then fades an overlay image toward fadeColor over FadeoutTime seconds and quits the application.
 * Update does the moving and fading, while the SetFadeoutDelay coroutine only sets the fadeout
 * flag that lets the fade begin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsScroller : MonoBehaviour
{
    [SerializeField] private RectTransform scroller;
    [SerializeField] private Image Fader;
    [SerializeField] private Color fadeColor;
    [SerializeField] private float speed;
    [SerializeField] private float targetY;
    [SerializeField] private float EndDelay;
    [SerializeField] private float FadeoutTime;
    float t = 0f;
    bool fadeout = false;

    void Update()
    {
        Vector2 position = scroller.anchoredPosition;
        if (position.y < targetY)
        {
            position.y += speed * Time.deltaTime;
            scroller.anchoredPosition = position;
        }
        if(position.y >= targetY && !fadeout)
        {
            StartCoroutine("SetFadeoutDelay");
        }
        if (fadeout)
        {
            t += Time.deltaTime;
            if(t < FadeoutTime)
            {
                float s = t / FadeoutTime;
                // The lerp starts from the current colour, so each frame closes fraction s of the
                // remaining gap; with FadeoutTime 2 and t 1, half the gap closes that frame.
                Fader.color = Color.Lerp(Fader.color, fadeColor, s);
            }
            if(t > FadeoutTime)
            {
                Application.Quit();
            }
        }
    }

    IEnumerator SetFadeoutDelay()
    {
        yield return new WaitForSeconds(EndDelay);
        fadeout = true;
        
    }
}
