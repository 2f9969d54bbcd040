using System;
using System.Collections.Generic;

public class PlayerStateMachine
{
	readonly Player player;

	// All of the states that were added to this state machine will reside here, we use their type as the key so that we can later use 'x is PlayerState' instead of relying on a ID value.
	readonly Dictionary<Type, PlayerState> states = new Dictionary<Type, PlayerState>();

	Type currentState;

	// The player state is an integer property, this is faster in theory, but it doesn't matter much.
	public int stateId
	{
		get
		{
			// Only valid after the first ChangeState, because a null key makes the dictionary
			// lookup throw.
			return states[currentState].animationID;
		}
	}

		// We get a reference to the player so we can change the state if something happens in an another state (so the previous state can use methods here)
	public PlayerStateMachine( Player player )
	{
		this.player = player;
	}

	/// <summary>
	/// Adds a state to this state machine in preparation.
	/// It's advised to store the state instances in advance otherwise a spike of GC will develop.
	/// </summary>
	/// <param name="state">State instance.</param>
	public void AddState( PlayerState state )
	{
		Type type = state.GetType();

		// A second state of the same type is ignored, so the first instance added for a type is
		// the one that stays.
		if (!states.ContainsKey( type ))
			states.Add( type, state );
	}

	/// <summary>
	/// Changes the state of this state machine.
	/// </summary>
	/// <typeparam name="T">A player state.</typeparam>
	public void ChangeState<T>() where T : PlayerState
	{
		Type type = typeof( T );

		// Asking for a state that was never added does nothing: the current state stays and
		// neither Exit nor Enter runs.
		if (states.ContainsKey( type ))
		{
			// Exit the current state if there's any
			if (currentState != null)
				states[currentState].Exit( player );

			// The current state is set before Enter, so anything Enter reads, such as stateId,
			// already sees the new state.
			currentState = type;

			// And enter the new state
			states[currentState].Enter( player );
		}
	}

	/// <summary>
	/// Updates this instance, putting it foward as in "run the Step method to do the player logic".
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	public void UpdateState( float deltaTime )
	{
		// Nothing steps until a state has been chosen.
		if (currentState != null)
			states[currentState].Step( player, deltaTime );
	}
}
