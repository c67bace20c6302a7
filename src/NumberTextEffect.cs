/*
 * Animates a UI Text showing a Number as a quick count-up from a fifteenth of its value to the
 * full value. The text either pulses in scale, or gets a plus prefix while a separate plus label
 * fades in and then out. A static instance is set in Awake for global access, and Start caches the
 * plus label's color, which each effect restores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberTextEffect : MonoBehaviour {

				public static NumberTextEffect instance;
				
				public Text plusTextEffect;
				public Color plusTextColor;

				void Awake () {
								instance = this;
				}

				
				void Start () {
								plusTextColor=plusTextEffect.color;
								plusTextEffect.text=string.Empty;
				}
				
				public void DoTextEffect(Text txt,Number number,bool addPlusAndFade=false){
								StartCoroutine(EffectRoutine(txt,number,addPlusAndFade));
				}

				/// <summary>
				/// Repeats a 0.25 s grow to enlargeSize and a 0.25 s shrink back. The 2 s budget is
				/// checked only between cycles, so about four pulses run and the last one always
				/// finishes.
				/// </summary>
				IEnumerator EnlargeRoutine(Text txt,float enlargeSize){
								float lerper=0;
								float lerperTime=0.25f;

								float effectTime=2;

								txt.transform.localScale=new Vector3(1,1,1);

								Vector3 current=txt.transform.localScale;
								Vector3 target=new Vector3(enlargeSize,enlargeSize,enlargeSize);
								while(effectTime>0){
								lerper=0;
								while(lerper<=1){
												txt.transform.localScale=Vector3.Lerp(current,target,lerper);												
												lerper+=Time.deltaTime/lerperTime;
												yield return new WaitForEndOfFrame();

										effectTime-=Time.deltaTime;
												}
												lerper=0;
								while(lerper<=1){
												effectTime-=Time.deltaTime;
												
												txt.transform.localScale=Vector3.Lerp(target,current,lerper);												
												lerper+=Time.deltaTime/lerperTime;
												yield return new WaitForEndOfFrame();
								}
								
								
								
}


				}

				IEnumerator EffectRoutine(Text txt,Number number,bool addPlusAndFade=false){
								if(!addPlusAndFade)StartCoroutine(EnlargeRoutine(txt,1.1f));
								// steps[i] holds the value divided by i+1, so the loop below shows
								// them from the smallest up to the full value, at 0.035 s per
								// step.
								string[] steps=new string[15];
								

								plusTextEffect.color=plusTextColor;
								if(addPlusAndFade)StartCoroutine(FadeRoutine(0.3f,plusTextEffect,plusTextColor,false));
								for(int i=0;i<steps.Length;i++){
									
												Number temp=new Number(0,0);
												// The overriding Sum copies number into a fresh
												// instance, so the caller's Number is not the one
												// divided.
												temp.Sum(number,false,true);
												Number multiple=new Number(i+1,0);
												steps[i]=temp.Divide(multiple).numberString;
								}

	
								for(int i=steps.Length-1;i>=0;i--){

												if(addPlusAndFade){txt.text="+"+steps[i];}else{
												txt.text=steps[i];
															}
																												
												yield return new WaitForSeconds(0.035f);
								}
								


								if(addPlusAndFade){
										// Keeps the final plus label visible for 0.5 s before it
										// fades out.
										yield return new WaitForSeconds(0.5f);
												StartCoroutine(FadeRoutine(0.3f,plusTextEffect,plusTextColor,true));
								}
								
				}

				
				void FadeText(float time,Text text,Color baseColor, bool inOut){
								StartCoroutine(FadeRoutine(time,text,baseColor,inOut));

				}

				/// <summary>
				/// When inOut is true the color fades from baseColor to fully transparent, and when
				/// it is false it fades in the other way; Color.Lerp clamps lerper once it passes
				/// 1.
				/// </summary>
				IEnumerator FadeRoutine(float time, Text text,Color baseColor, bool inOut) {
								
								float lerper=0;
								float lerperTime=time;
								Color target=baseColor;
								target.a=0;
								while(lerper<1){
												lerper+=Time.deltaTime/lerperTime;
												if(inOut){
																text.color=Color.Lerp(baseColor,target,lerper);
												}else{
																text.color=Color.Lerp(target,baseColor,lerper);
												}
												yield return new WaitForEndOfFrame();
								}
				}

				
				
				
				


}
