/*
 * Owns the touch, power and cash boosters, exposed through a static instance, and a coroutine
 * counts each active one down by one second per second. Save writes each remaining time to
 * PlayerPrefs, and Load subtracts the time since the last session from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUpsManager : MonoBehaviour {
			 	public PowerUp touchBooster;

				public PowerUp powerBooster;

				public PowerUp cashBooster;

				PowerUp[] powerUps;

				public static PowerUpsManager instance;

				void Awake () {
								instance=this;
				}
				void Start () {

								// The array is built here, so LoadPowerUpsTimeLeft and
								// SavePowerUpsTimeLeft need Start to have run.
								powerUps=new PowerUp[]{touchBooster,powerBooster,cashBooster};

							StartCoroutine(HandleTime());
				}

				IEnumerator HandleTime(){

								while(true){
												
													yield return new WaitForSeconds(1);

												foreach(PowerUp pUp in powerUps){
																if(pUp.secondsLeft>0){
																				
																				pUp.secondsLeft-=1;
																				if(pUp.secondsLeft<0)pUp.secondsLeft=0;
																				
																}
												}	
												
								}

				}

				public void LoadPowerUpsTimeLeft(){

								foreach(PowerUp pUp in powerUps){
												
											// e.g. 120 saved seconds after a 150 s absence clamp
											// to 0.
											int secondsLeft= pUp.secondsLeftOnExit-(int)SaveManager.instance.TimeElapsedSinceLastSession();
												if(secondsLeft<0)secondsLeft=0;
												pUp.secondsLeft=secondsLeft;
								}
				}

				public void SavePowerUpsTimeLeft(){

								foreach(PowerUp pUp in powerUps){
												
												pUp.secondsLeftOnExit=pUp.secondsLeft;
								}
				}



			

}
