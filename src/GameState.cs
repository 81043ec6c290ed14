/*
 * Concrete state type that binds MonoState to GameStateID and adds nothing.
 */
using UnityEngine;

public class GameState : MonoState<GameStateID>
{

}
