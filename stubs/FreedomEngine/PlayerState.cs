// Stand-in for Freedom Engine's PlayerState (the framework is not here): a state that the
// PlayerStateMachine enters, steps and exits.
public abstract class PlayerState
{
	public abstract int animationID { get; }

	public virtual void Enter( Player player ) { }

	public virtual void Exit( Player player ) { }

	public virtual void Step( Player player, float deltaTime ) { }
}
