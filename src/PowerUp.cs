/*
 * Tracks one timed boost: the seconds remaining are held in memory, and a PlayerPrefs copy under a
 * configurable key carries the remainder across sessions.
 */
using UnityEngine;

[System.Serializable]
public class PowerUp {
				public int boostMultiplier;
				public int lifeSpan;

				public int secondsLeft;

				public string secondsLeftOnExitPrefString;
				public int secondsLeftOnExit {
								get { return PlayerPrefs.GetInt (secondsLeftOnExitPrefString, 0); }
								set { PlayerPrefs.SetInt (secondsLeftOnExitPrefString, value); }
				}

				public bool IsActive ()
				{
								if (secondsLeft > 0)
												return true;
								return false;
				}

				public void Activate ()
				{
								// Adds to the remaining time, so repeated activations stack.
								secondsLeft += lifeSpan;		
				}

				public void Deactivate ()
				{
								secondsLeft = 0;		
				}

}
