/*
 * Plays the player's jump, landing and glide sounds by listening to the jumper on the assigned
 * WokRabbit. Starting a glide plays VerticalJet, and stopping one fades it out through FadeOutSFX
 * with 0.2. The subscriptions made in Awake are removed in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(SFXManager))]
public class GameSFX_WokRabbitObserver : MonoBehaviour {
    public WokRabbit wokRabbit;


    SFXManager sfxManager;


    void Awake () {
        sfxManager = GetComponent<SFXManager> ();

        // sfxManager is fetched first, but nothing is subscribed if wokRabbit is missing.
        if (wokRabbit == null) throw new System.InvalidOperationException ("wokRabbit can not be null. It must be asigned in the inspector.");
        wokRabbit.wokJumper.OnJump += OnPlayerJump;
        wokRabbit.wokJumper.OnStartGlide += OnPlayerStartGlide;
        wokRabbit.wokJumper.OnStopGlide += OnPlayerStopGlide;
        wokRabbit.wokJumper.OnHitGround += OnPlayerHitGround;
    }


    void OnDestroy () {
        wokRabbit.wokJumper.OnJump -= OnPlayerJump;
        wokRabbit.wokJumper.OnStartGlide -= OnPlayerStartGlide;
        wokRabbit.wokJumper.OnStopGlide -= OnPlayerStopGlide;
        wokRabbit.wokJumper.OnHitGround -= OnPlayerHitGround;
    }


    void Wok_OnStartPropulsion () {
        sfxManager.PlaySFX ("VerticalJet");
    }

    void Wok_OnStopPropulsion () {
        sfxManager.FadeOutSFX ("VerticalJet", .2f);
    }

    void OnPlayerHitGround() {
        sfxManager.PlaySFX ("HitGround");
    }

    void OnPlayerJump () {
        sfxManager.PlaySFX ("Jump");
    }

    void OnPlayerStartGlide() {
        sfxManager.PlaySFX ("VerticalJet");
    }

    void OnPlayerStopGlide() {
        // Fades the sound instead of cutting it, so gliding ends without an abrupt stop.
        sfxManager.FadeOutSFX ("VerticalJet", .2f);
    }

    void DogRobot_OnJump () {
        sfxManager.PlaySFX ("Jump");
    }

    void Balloon_OnStartPropulsion() {
        sfxManager.PlaySFX ("VerticalJetLow");
    }

    void Balloon_OnStopPropulsion() {
        sfxManager.FadeOutSFX ("VerticalJetLow", .2f);
    }
}
