/*
 * Generic state machine in which moves between states run through registered callbacks.
 * ChangeState starts a registered move and calls its callback. The callback, or later code,
 * completes the move with EndChangeStateTransaction or ForceChangeStateToNext, or rolls it back
 * with CancelChangeStateToNext. CurrentState keeps the old state until the move completes.
 */
using System;
using System.Collections.Generic;

public class SimpleStateMachine<S>
{
    public Action<S> OnStateChangedFrom;
    public Action<S> OnEndTransactionTo;
    public Action<S> OnStateChangedTo;
    public S CurrentState { get; private set; }
    public S NextState { get; private set; }
    public S PrevState { get; private set; }

    public bool InTransition { get; private set; }

    /// <summary>
    /// Maps each from-state to its to-states and their start callbacks. Callbacks are stored as
    /// Delegate and cast back to Callback in ChangeState.
    /// </summary>
    private Dictionary<S, Dictionary<S, Delegate>> _transitions;

    public delegate void Callback();

    public SimpleStateMachine()
    {
        _transitions = new Dictionary<S, Dictionary<S, Delegate>>();
    }

    public void
    ChangeState(S state)
    {
        if (!_transitions.ContainsKey(CurrentState) || !_transitions[CurrentState].ContainsKey(state))
        {
            Assert.Log("<color=red>ERROR: You has no transition from </color><color=green>" + CurrentState + "</color><color=red> to </color><color=green>" + state + "</color>");
            return;
        }

        //Если в состоянии перехода не нужно прерывание до адреса назначения.
        if (InTransition)
            return;

        PrevState = CurrentState;
        NextState = state;
        // InTransition is set before the callback runs, so any ChangeState call made during a move
        // is dropped until the move ends.
        InTransition = true;

        OnStateChangedFrom.SafeInvoke(CurrentState);
        var transition = _transitions[CurrentState][state] as Callback;
        transition();
    }

    /// <summary>
    /// Skips the table and the callback and completes at once, even overriding a move already in
    /// progress.
    /// </summary>
    public void ForceChangeState(S state)
    {
        PrevState = CurrentState;
        NextState = state;
        InTransition = true;

        OnStateChangedFrom.SafeInvoke(CurrentState);

        EndChangeStateTransaction();
    }

    /// <summary>
    /// Принудительно переключает на следующий стейт
    /// </summary>
    public void ForceChangeStateToNext()
    {
        if (InTransition)
            EndChangeStateTransaction();
    }

    public void CancelChangeStateToNext()
    {
        if (InTransition)
        {
            OnEndTransactionTo.SafeInvoke(CurrentState);
            // PrevState was copied from CurrentState when the move began, so the state stays as it
            // was and OnStateChangedTo is not raised.
            CurrentState = PrevState;
            InTransition = false;
        }
    }

    public void EndChangeStateTransaction()
    {
        if (InTransition)
        {
            // OnEndTransactionTo receives the state being left, and OnStateChangedTo the one
            // entered.
            OnEndTransactionTo.SafeInvoke(CurrentState);
            CurrentState = NextState;
            InTransition = false;
            OnStateChangedTo.SafeInvoke(CurrentState);
        }
    }

    /// <summary>
    /// Registering a pair that already exists replaces its callback.
    /// </summary>
    public void AddTransition(S fromState, S toState, Callback startTransition)
    {
        if (!_transitions.ContainsKey(fromState))
        {
            _transitions.Add(fromState, new Dictionary<S, Delegate>());
            _transitions[fromState].Add(toState, startTransition);
        }
        else
        {
            if (_transitions[fromState].ContainsKey(toState))
            {
                _transitions[fromState][toState] = startTransition;
            }
            else
            {
                _transitions[fromState].Add(toState, startTransition);
            }
        }
    }
}
