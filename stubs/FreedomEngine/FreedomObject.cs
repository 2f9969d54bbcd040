// Stand-in for Freedom Engine's FreedomObject (the framework is not here): the base of the
// objects that the player's motor touches.
using UnityEngine;

public abstract class FreedomObject : MonoBehaviour
{
	public virtual void OnPlayerMotorContact( PlayerMotor motor ) { }
}
