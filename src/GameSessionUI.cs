/*
 * Shows its panel through the IHiddenObject when an observed state of the game session starts, and
 * hides it when that state stops.
 */
using UnityEngine;

[RequireComponent(typeof(IHiddenObject))]
public class GameSessionUI : MonoStateObserver<GameStateID, GameState, GameSession>
{
    protected IHiddenObject hiddenUI;

    protected override void Awake()
    {
        base.Awake();
        hiddenUI = GetComponent<IHiddenObject>();
        StateMachine = GameController.Get().gameSession;
        // Sibling controllers whose Awake has not run yet subscribe through WillDisable, before
        // the object goes inactive and they could miss state events.
        gameObject.SendMessage("WillDisable", SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }

    protected override void StateStart(GameStateID id, params object[] args)
    {
        hiddenUI.Show();
    }

    protected override void StateStop(GameStateID id)
    {
        hiddenUI.Hide();
    }
}
