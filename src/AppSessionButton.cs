/*
 * A state button tied to the AppModel's app session; Awake only sets which state machine the base
 * class drives.
 */
using UnityEngine;

using UnityEngine.UI;

using AdvancedInspector;

public class AppSessionButton : MonoStateButton<AppSessionID, AppSessionState, AppSession>
{
    void Awake()
    {
        stateMachine = MonoSingleton<AppModel>.Get().appSession;
    }
}
