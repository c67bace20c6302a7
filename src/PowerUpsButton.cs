/*
 * Drives a power-up's UI: it shows either the boost or the extend button, toggles both buttons'
 * interactivity, and shows the remaining time or the label's original text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpsButton : MonoBehaviour {

				public Button boostButton;
				public Button extendButton;
				public Text timeLeftText;
				public string originalText;
				void Awake ()
				{
								// Cached so SetTimeLeftText can restore it once the time runs out.
								originalText=timeLeftText.text;
				}
				
				public void SetExtendButtonActiveStatus(bool value){
								// Exactly one of the two buttons is visible at a time.
								if(value){
												extendButton.gameObject.SetActive(true);
												boostButton.gameObject.SetActive(false);
								}else{
												extendButton.gameObject.SetActive(false);
												boostButton.gameObject.SetActive(true);
								}

				}


				public void SetTimeLeftText(float secondsLeft){
								if(secondsLeft>0){
												timeLeftText.text="Time: "+Util.getDurationString(secondsLeft)+"s";	
								}else{
												timeLeftText.text=originalText;	
								}
								
				}

				public void SetInteractable(bool value){
								extendButton.interactable=value;
								boostButton.interactable=value;
				}

}
