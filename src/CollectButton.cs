/*
 * On click, shows an interstitial and, in its callback, calls PointsManager.Collect(false).
 */
using UnityEngine;

public class CollectButton : MonoBehaviour
{
    public void OnClick()
    {
        AdsCaller.instance.ShowInterstitial(() => 
        {
            PointsManager.instance.Collect(false);
        });        
    }
}
