/*
 * Every frame, the three booster buttons are made clickable only while a rewarded video is loaded,
 * and each button shows its booster's active state and seconds left as read from PowerUpsManager.
 * A click plays a rewarded video and activates that booster only if the whole video was watched;
 * otherwise a pop-up explains why.
 */
using UnityEngine;

public class PowerUpsMenu : MonoBehaviour
{
    public PowerUpsButton touchBoosterButton;
    public PowerUpsButton powerBoosterButton;
    public PowerUpsButton cashBoosterButton;

    /// <summary>
    /// Filled in Awake in the order touch, power, cash, so Update can treat the three buttons
    /// alike.
    /// </summary>
    PowerUpsButton[] powerUpsButtons;

	string onVideoSkippedMessage = "To use this booster you must watch the entire video.";

    void Awake()
    {
        powerUpsButtons = new PowerUpsButton[]{touchBoosterButton, powerBoosterButton, cashBoosterButton};
    }

    void Update()
    {
		// All three buttons share one ad-loaded check, repeated each frame, so they turn on and
		// off together as the ad state changes.
		foreach (PowerUpsButton currentPowerUpButton in powerUpsButtons)
        {
            if (AdNetworksManager.instance.RewardedVideoLoaded()) {
				currentPowerUpButton.SetInteractable(true);            
            }
			else{
				currentPowerUpButton.SetInteractable(false);
			}
        }

		UpdateButtons();
		UpdateTexts();
    }

    /// <summary>
    /// The extend control follows IsActive each frame, so it switches off on its own once a booster
    /// ends.
    /// </summary>
    public void UpdateButtons()
    {
        if (PowerUpsManager.instance.touchBooster.IsActive())
            touchBoosterButton.SetExtendButtonActiveStatus(true);
        else
            touchBoosterButton.SetExtendButtonActiveStatus(false);

        if (PowerUpsManager.instance.powerBooster.IsActive())
            powerBoosterButton.SetExtendButtonActiveStatus(true);
        else
            powerBoosterButton.SetExtendButtonActiveStatus(false);

        if (PowerUpsManager.instance.cashBooster.IsActive())
            cashBoosterButton.SetExtendButtonActiveStatus(true);
        else
            cashBoosterButton.SetExtendButtonActiveStatus(false);
    }

    public void UpdateTexts()
    {
        touchBoosterButton.SetTimeLeftText(PowerUpsManager.instance.touchBooster.secondsLeft);
        powerBoosterButton.SetTimeLeftText(PowerUpsManager.instance.powerBooster.secondsLeft);
        cashBoosterButton.SetTimeLeftText(PowerUpsManager.instance.cashBooster.secondsLeft);
    }

    public void OnTouchBoosterButtonClick()
    {
		// The callback's flag tells whether the full video was watched; a skipped video activates
		// nothing and shows a pop-up titled with the app's product name.
		AdNetworksManager.instance.ShowRewardedVideo((bool entireVideoWatched) =>
		{
			if (entireVideoWatched)
			{
				PowerUpsManager.instance.touchBooster.Activate();    
			}else{
				Util.ShowPopUp(Application.productName, onVideoSkippedMessage);
			}
		});
    }

    public void OnPowerBoosterButtonClick()
    {
		AdNetworksManager.instance.ShowRewardedVideo((bool entireVideoWatched) =>
		{
			if (entireVideoWatched)
			{
				PowerUpsManager.instance.powerBooster.Activate();    
			}else{
				Util.ShowPopUp(Application.productName, onVideoSkippedMessage);
			}
		});
    }

    public void OnCashBoosterButtonClick()
    {
		AdNetworksManager.instance.ShowRewardedVideo((bool entireVideoWatched) =>
		{
			if (entireVideoWatched)
			{
				PowerUpsManager.instance.cashBooster.Activate();    
			}else{
				Util.ShowPopUp(Application.productName, onVideoSkippedMessage);
			}
		});
    }

}
