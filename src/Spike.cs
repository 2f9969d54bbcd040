using UnityEngine;

[AddComponentMenu("Freedom Engine/Objects/Spike")]
[RequireComponent(typeof(BoxCollider))]
public class Spike : FreedomObject
{
	Player player;

	public override void OnPlayerMotorContact(PlayerMotor motor)
	{
		// Next, we need to check if we actually touched the player.
		if(motor.TryGetComponent<Player>(out player)){
			Vector3 a = (player.transform.position - transform.position).normalized;
			// Only hurts when the player is within roughly 45 degrees of the spike's up side,
			// since a cosine of 0.7 is about 45 degrees.
			if(Vector3.Dot(transform.up, a) > 0.7f){
				player.ApplyHurt(transform.position);
			}
		}
	}

}
