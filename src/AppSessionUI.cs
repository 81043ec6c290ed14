/*
 * Shows and hides its object as app session states start and stop. Awake points the observer at
 * the shared session, sends WillDisable to any receiver, and deactivates the object. It therefore
 * stays hidden until StateStart calls Show on its IHiddenObject component, and StateStop calls
 * Hide.
 */
using UnityEngine;

[RequireComponent(typeof(IHiddenObject))]
public class AppSessionUI : MonoStateObserver<AppSessionID, AppSessionState, AppSession>
{
    protected IHiddenObject hiddenUI;

    protected override void Awake()
    {
        base.Awake();
        hiddenUI = GetComponent<IHiddenObject>();
        StateMachine = MonoSingleton<AppModel>.Get().appSession;
        gameObject.SendMessage("WillDisable", SendMessageOptions.DontRequireReceiver);
        gameObject.SetActive(false);
    }

    protected override void StateStart(AppSessionID id, params object[] args)
    {
        hiddenUI.Show();
    }

    protected override void StateStop(AppSessionID id)
    {
        hiddenUI.Hide();
    }
}
