// Stand-in for Freedom Engine's PlayerMotor (the framework is not here): on each physics step it
// moves the player by its velocity and tells each FreedomObject whose box touches the player's.
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PlayerMotor : MonoBehaviour
{
	public Vector3 velocity;

	void FixedUpdate()
	{
		transform.position += velocity * Time.fixedDeltaTime;
		Bounds bounds = GetComponent<BoxCollider>().bounds;

		foreach (FreedomObject obj in FindObjectsOfType<FreedomObject>())
		{
			BoxCollider box = obj.GetComponent<BoxCollider>();
			if (box && box.bounds.Intersects( bounds ))
				obj.OnPlayerMotorContact( this );
		}
	}
}
