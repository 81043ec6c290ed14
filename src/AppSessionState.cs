/*
 * Concrete state type binding MonoState to AppSessionID for AppSession's state machine.
 */
using UnityEngine;

public class AppSessionState : MonoState<AppSessionID>
{
}
