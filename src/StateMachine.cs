/*
 * Runs a state machine whose states are delegates receiving ENTER, UPDATE and EXIT events. Each
 * fixed step refreshes stateTime, then calls the pre-update hook, the active state with UPDATE,
 * and the post-update hook. TriggerState moves between states and restarts the state clock.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour {
	/// <summary>
	/// No-op defaults let every delegate be invoked before any state is set.
	/// </summary>
	protected State activeState = StateVoid;
	protected State previousState = StateVoid;
	protected State nextState = StateVoid;
	private float stateStartTime;
	/// <summary>
	/// Seconds since the last TriggerState. Before any transition it equals Time.time, because the
	/// start time is zero.
	/// </summary>
	public float stateTime;
    public PreState preStateUpdate = FunctionVoid;
    public PostState postStateUpdate = FunctionVoid;

	// Collection of functions that define a state of the state machine
	public delegate void State(StateEvent evt);
    public delegate void PreState();
    public delegate void PostState();

	static void StateVoid(StateEvent evt)
	{
	}

    static void FunctionVoid()
    {
    }


    protected void FixedUpdate()
	{
		stateTime = Time.time - stateStartTime;

        preStateUpdate();
        activeState(StateEvent.UPDATE);
        postStateUpdate();
	}

	public void ChangeState(State newState)
	{
		// Delegates are equal when they wrap the same method and target, so requesting the current
		// state does nothing. TriggerState skips this test and re-enters.
		if( newState != activeState )
			TriggerState(newState);
	}

	void NextState()
	{
		ChangeState(nextState);
	}

	public void TriggerState(State newState)
	{
		// Call the exit function of the state we are leaving
		previousState = activeState;
		// activeState is replaced before EXIT runs, so IsState already reports the new state
		// inside the leaving state's EXIT handler.
		activeState = newState;
		previousState(StateEvent.EXIT);
		
		// Call the enter function of the new state
		stateStartTime = Time.time;
		activeState(StateEvent.ENTER);
	}

	public bool IsChangingForDifferentState()
	{
		return (activeState != previousState);
	}

	public bool IsState( State theState )
	{
		return activeState == theState;
	}

	public bool IsPreviousState( State theState )
	{
		return previousState == theState;
	}

    public void SetPreStateUpdate(PreState newPreStateUpdate)
    {
        preStateUpdate = newPreStateUpdate;
    }

    public void SetPostStateUpdate(PostState newPostStateUpdate)
    {
        postStateUpdate = newPostStateUpdate;
    }

    /// <summary>
    /// True with probability deltaTime / p per call, about once every p seconds. For example, p = 2
    /// with deltaTime 0.02 gives 0.01.
    /// </summary>
    bool RandomAction( float p ) { return   p == 0 ? false : UnityEngine.Random.Range(0f, 1f) < (1.0f / p) * Time.deltaTime ; }
    float GetLerpFactor() { return 40f * Time.deltaTime; }
}
