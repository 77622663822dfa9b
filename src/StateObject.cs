/// <summary>
/// A state machine over the values of T: SwitchState records the new state and enters it.
/// </summary>
[System.Serializable]
public class StateObject<T>
{
    // Key of the input block panel a state holds; subclasses hide it with their own.
    protected const string BLOCK_KEY = "BLOCK_KEY";

    protected T mCurrentState;

    public void SwitchState(T tNewState)
    {
        mCurrentState = tNewState;
        OnEnterState(tNewState);
    }

    protected virtual void OnEnterState(T tNewState)
    {
    }
}
