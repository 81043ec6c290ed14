/*
 * Shows the active power-up's countdown during play. Awake subscribes to power-up state starts and
 * hides the HUD. Each start either shows the HUD with that power-up's fill color and icon page or
 * hides it, and it records the current state. Update then drains the slider and hides the HUD once
 * the current state is NoPowerUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector]
public class PowerUpsHUD : MonoBehaviour
{
	public GameController gameModel;        
    public Slider slider;
    public Image sliderFill;
    public Pager iconsPager;
    [Collection(5)]
    public List<PowerUpID> powerUpsOrder;

    PowerUp currentPowerUp;

    void Awake()
    {
        if (gameModel == null)
        {
            throw new System.InvalidOperationException("gameModel can not be null. It must be asigned in the inspcetor.");
        }

        gameModel.powerUpsModel.OnStateStart += PowerUpsModel_OnStateStart;
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        gameModel.powerUpsModel.OnStateStart -= PowerUpsModel_OnStateStart;        
    }

    /// <summary>
    /// The slider goes from 1 down to 0 as StateTime grows. StateTime 2 with stateDuration 8 gives
    /// t = 0.25 and a slider value of 0.75.
    /// </summary>
    void Update()
    {
        if (currentPowerUp.id != PowerUpID.NoPowerUp)
        {
            float t = currentPowerUp.StateTime / currentPowerUp.stateDuration;
            slider.value = 1 - t;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void PowerUpsModel_OnStateStart(PowerUpID state, params object[] args)
    {
        if (state != PowerUpID.NoPowerUp)
        {
            gameObject.SetActive(true);
            sliderFill.color = gameModel.powerUpsModel.GetState(state).FillColor;
            // The icon page is the state's position in powerUpsOrder. IndexOf returns -1 for a
            // state that is not listed.
            iconsPager.CurrentPage = powerUpsOrder.IndexOf(state);
        }
        else
        {
            gameObject.SetActive(false);
        }

        currentPowerUp = gameModel.powerUpsModel.GetState(state);
    }
}
