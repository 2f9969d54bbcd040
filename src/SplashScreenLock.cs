using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Script that handles the initialization of the game on logo screen intro via freezing player until skip/end, made separate from base controller
//to ensure that any transition back to stage1 or any seperation doesnt affect the controller's behaviour
public class SplashScreenLock : MonoBehaviour
{
    //Privates for player/duration config vars
    [SerializeField] private ShitSonicController player_A;
    [SerializeField] private float Duration;


    void Start()
    {
        //Trigger setdelay/timer IE
        StartCoroutine("SetDelay");
        
    }

    //Timer that locks the player for the configured duration, then releases them
    IEnumerator SetDelay()
    {
        //Safety catch in case of incorrect admin/dev setup
        if (player_A)
        {
            // The lock is set before the wait so the player cannot move during the first frames.
            player_A.LockMovement = true;
        }

        //post IE
        yield return new WaitForSeconds(Duration);

        //Duplicate, as this is the default failsave/route
        if (player_A)
        {
            player_A.LockMovement = false;
        }
    }
}
