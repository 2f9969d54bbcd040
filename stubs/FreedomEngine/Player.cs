// Stand-in for Freedom Engine's Player (the framework is not here): it runs its state machine with
// a normal and a hurt state, and a hurt knocks it away.
using UnityEngine;

[RequireComponent(typeof(PlayerMotor))]
public class Player : MonoBehaviour
{
	public float hurtSpeed = 5f;
	public float hurtTime = 0.5f;
	public PlayerStateMachine stateMachine;
	public PlayerMotor motor;

	void Start()
	{
		motor = GetComponent<PlayerMotor>();
		stateMachine = new PlayerStateMachine( this );
		stateMachine.AddState( new NormalPlayerState() );
		stateMachine.AddState( new HurtPlayerState() );
		stateMachine.ChangeState<NormalPlayerState>();
	}

	void Update()
	{
		stateMachine.UpdateState( Time.deltaTime );
	}

	// Knocks the player straight away from where it was hurt.
	public void ApplyHurt( Vector3 position )
	{
		motor.velocity = (transform.position - position).normalized * hurtSpeed;
		stateMachine.ChangeState<HurtPlayerState>();
	}
}

public class NormalPlayerState : PlayerState
{
	public override int animationID => 0;

	// The knock is over: the player stands still.
	public override void Enter( Player player )
	{
		player.motor.velocity = Vector3.zero;
	}
}

public class HurtPlayerState : PlayerState
{
	float timer;

	public override int animationID => 1;

	public override void Enter( Player player )
	{
		timer = 0;
	}

	// Hands back to the normal state once the hurt is over.
	public override void Step( Player player, float deltaTime )
	{
		timer += deltaTime;
		if (timer >= player.hurtTime)
			player.stateMachine.ChangeState<NormalPlayerState>();
	}
}
