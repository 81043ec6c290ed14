using UnityEngine;
using UnityEngine.EventSystems;

// Command that changes the state machine to a target state:
public class MonoStateButton<T_ID, T_State, T_StateMachine> : MonoBehaviour, IPointerClickHandler 
    where T_State : MonoState<T_ID>
    where T_StateMachine : MonoStateMachine<T_ID, T_State>
{
	public T_StateMachine stateMachine;
    public T_ID targetState;

    // Handler for Unity UI OnPointerClick() event:
    // https://docs.unity3d.com/ScriptReference/EventSystems.IPointerClickHandler.html
    public void OnPointerClick(PointerEventData eventData)
	{
        // SetState throws InvalidOperationException if the machine has no state with targetState
        // as its id.
        stateMachine.SetState(targetState);
	}
}
