/*
 * Hooks session state, enemy and surprise-box hits, and power-up start and stop events in Awake,
 * and removes the same handlers in OnDestroy, so gameModel must be assigned before Awake. State
 * changes and hits write Time.timeScale directly. Timed changes run as coroutines held in two
 * handles, one for delayed sets and one for gradual changes. Both kinds measure unscaled time or
 * frames, so they keep running while timeScale is 0.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives Time.timeScale from game state, enemy hits and time power-ups; hit freezes and pausing
/// states cancel any running animation.
/// </summary>
public class TimeManagerController : MonoBehaviour {

	public GameController gameModel;


	/// <summary>
	/// Both scheduling methods store their coroutine here, so a new schedule replaces any pending
	/// one.
	/// </summary>
	Coroutine scheduleTimeScale;
	Coroutine animateTimeScale;

	void Awake()
	{
		gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
		gameModel.itemsModel.OnHitFitRabbit += ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitSpider += ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitTurtle += ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitHangingSpider += ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitPrairieDog += ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitSurpriseBox += ItemsModel_OnHitSurpriseBox;
		gameModel.powerUpsModel.OnStateStart += PowerUpsModel_OnStateStart;
		gameModel.powerUpsModel.OnStateStop += PowerUpsModel_OnStateStop;
	}

	void OnDestroy()
	{
		gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
		gameModel.itemsModel.OnHitFitRabbit -= ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitSpider -= ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitTurtle -= ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitHangingSpider -= ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitPrairieDog -= ItemsModel_OnHitEnemy;
		gameModel.itemsModel.OnHitSurpriseBox -= ItemsModel_OnHitSurpriseBox;
		gameModel.powerUpsModel.OnStateStart -= PowerUpsModel_OnStateStart;
		gameModel.powerUpsModel.OnStateStop -= PowerUpsModel_OnStateStop;
	}

	public void ScheduleTimeScale(float value, float delay)
	{
		CancelTimeScaleSchedule();
		scheduleTimeScale = StartCoroutine(_ScheduleTimeScale(value, delay));          
	}
	IEnumerator _ScheduleTimeScale(float value, float delay)
	{
		// The wait uses real time so the delay elapses even while timeScale is 0, as it is right
		// after a hit.
		yield return new WaitForSecondsRealtime(delay);
		Time.timeScale = value;
		scheduleTimeScale = null;
	}

	public void ScheduleTimeScaleAfterFrames(float value, int frames)
	{
		CancelTimeScaleSchedule();
		scheduleTimeScale = StartCoroutine(_ScheduleTimeScaleAfterFrames(value, frames));
	}

	IEnumerator _ScheduleTimeScaleAfterFrames(float value, int frames)
	{
		// With frames at 0, the value is set at once, inside StartCoroutine, before any yield.
		for(int i = 0; i < frames; i++)
		{
			yield return null;
		}
		Time.timeScale = value;
	}

	public void CancelTimeScaleSchedule()
	{
		if(scheduleTimeScale != null)
		{
			StopCoroutine(scheduleTimeScale);
		}
	}

	public void AnimateTimeScale(float value, float duration)
	{
		CancelTimeScaleAnimation();
		animateTimeScale = StartCoroutine(_AnimateTimeScale(value, duration));          
	}

	IEnumerator _AnimateTimeScale(float value, float duration)
	{
		float time = 0f;
		// Starts from the current scale. For example, going from 1 toward 0.5 over 0.5 s, the
		// scale is 0.75 after 0.25 s of real time.
		float initialTimeScale = Time.timeScale;
		while (time < duration)
		{
			var progress = time/duration;
			Time.timeScale = Mathf.Lerp(initialTimeScale, value, progress);
			// Unscaled delta keeps the duration in real seconds even though the loop itself
			// changes timeScale.
			time += Time.unscaledDeltaTime;
			yield return null;
		}
		// The loop exits before progress reaches 1, so this sets the exact target. A duration of 0
		// or less applies it immediately.
		Time.timeScale = value;
	}

	public void CancelTimeScaleAnimation()
	{
		if(animateTimeScale != null)
		{
			StopCoroutine(animateTimeScale);
		}
	}

	void GameSession_OnStateStart(GameStateID state, params object[] args)
	{
		switch(state)
		{
		case GameStateID.Ready:
		case GameStateID.Playing:
		case GameStateID.GoingAway:
			// Running states take the scale reported by the power-ups model rather than a fixed 1.
			Time.timeScale = gameModel.powerUpsModel.GetGameplayTimeScale();
			break;
		case GameStateID.FTUE:
		case GameStateID.Paused:
		case GameStateID.ResultScreen:
		case GameStateID.Lost:
		case GameStateID.PromptingContinue:
		case GameStateID.PromptingStartPowerUp:
			// Freezing states also cancel pending schedules and animations so nothing restores the
			// scale while frozen.
			Time.timeScale = 0;
			CancelTimeScaleSchedule();
			CancelTimeScaleAnimation();
			break;
		}
	}
	void ItemsModel_OnHitEnemy(GameObject gameObject)
	{
		// Stops any animation so it cannot overwrite the 0, then restores the gameplay scale after
		// 0.3 s of real time, replacing any earlier schedule.
		CancelTimeScaleAnimation();
		Time.timeScale = 0f;
		ScheduleTimeScale(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.3f);
	}
	void ItemsModel_OnHitSurpriseBox(GameObject gameObject)
	{
		CancelTimeScaleAnimation();
		Time.timeScale = 0f;
		ScheduleTimeScale(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.3f);
	}

	void PowerUpsModel_OnStateStart(PowerUpID id, params object[] args)
	{
		switch(id)
		{
		case PowerUpID.TimeAcceleration:
			// Both time power-ups ease over 0.5 s toward the scale the model reports when the
			// state starts.
			AnimateTimeScale(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.5f);
			break;

		case PowerUpID.TimeDeceleration:
			AnimateTimeScale(gameModel.powerUpsModel.GetGameplayTimeScale(), 0.5f);
			break;
		}
	}

	void PowerUpsModel_OnStateStop(PowerUpID powerUp)
	{
		if(powerUp == PowerUpID.TimeAcceleration || powerUp == PowerUpID.TimeDeceleration)
		{
			// Normal speed returns only while Playing. In other states the session handler sets
			// the scale.
			if(gameModel.gameSession.CurrentState == GameStateID.Playing)
			{
				AnimateTimeScale(1f, 0.5f);
			}
		}
	}
}
