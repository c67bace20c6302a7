/*
 * Wraps an Android Java sharing plugin. A static accessor creates one instance on first use, bound
 * to the Unity player's current activity, and shareText forwards the text, package name and title
 * to the plugin's static ShareText call.
 */
using UnityEngine;

public class SharingMessenger{
    public AndroidJavaObject currentActivity;
    public AndroidJavaClass applovinFacade = new AndroidJavaClass ("com.sba.unitypluginsharing.FBSharingAndroid");

    public SharingMessenger(AndroidJavaObject activity){
        // A null activity throws, so no instance ever exists without an activity.
        if(activity == null){
            throw new MissingReferenceException("No parent activity specified");
        }

        currentActivity = activity;
    }

    public void share(string text, string appPackageName, string title){
    
        Debug.Log("SharingMessenger: share called for plugin");
        applovinFacade.CallStatic("ShareText", currentActivity, text, appPackageName, title);
    }

    public static SharingMessenger DefaultPlugin = null;
    public static void shareText(string text, string appPackageName, string title){
        Debug.Log("SharingMessenger.shareText called");
        getDefaultPlugin().share(text, appPackageName, title);
    }

    public static SharingMessenger getDefaultPlugin(){
        // Only the first call builds the instance; later calls reuse the cached one.
        if(DefaultPlugin == null){
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            DefaultPlugin = new SharingMessenger(playerClass.GetStatic<AndroidJavaObject>("currentActivity"));
        }
        return DefaultPlugin;
    }
}
