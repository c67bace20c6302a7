/*
 * Drives the game end to end through the Play base class. Each test calls Start, then either gives
 * Do command strings such as "click", "wait", "tap", "hold", "pause" and "quit" or steps
 * Engine.Frame itself. It then checks the managers' singleton instances, the texts on screen and
 * the lines written to Log. The culture test and the store test change static state that later
 * tests share, and each puts it back in a finally block. The tests that check restoring call
 * Start(false) after PlayerPrefs have been written or saved.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the start's commands.</summary>
public class JobTests : Play
{
    /// <summary>
    /// Reads index 0 of the live circles list on each use, so after the circles change it refers to
    /// whatever circle is first at that moment.
    /// </summary>
    static HitCircle FirstCircle { get { return CirclesManager.instance.circles[0]; } }

    [Fact]
    public void ARoundWearsTheCirclesDownAndRaisesTheLevel()
    {
        Start();
        Assert.Equal(2, CirclesManager.instance.circles.Count);
        Do("click Shop1");
        // The cap of 300 one-second waits makes a round that never ends fail at the assertion
        // below instead of looping forever.
        for (int i = 0; i < 300 && LevelManager.instance.level == 1; i++)
            Do("wait 1");
        Assert.Equal(2, LevelManager.instance.level);
        Assert.Equal("10 ", Pool);
        // The next level's circles are only counted after a further second has passed.
        Do("wait 1");
        Assert.Equal(12, CirclesManager.instance.circles.Count);
    }

    [Fact]
    public void TappingACircleDealsTheTapDamageAndTheFirstOneSaysTapMe()
    {
        Start();
        Assert.Contains("PopUp: Game: Defeat the devils by tapping", Log);
        Do("wait 1");
        Assert.Equal("Tap me", FirstCircle.valueText.text);
        // The tap leaves the circle at 3 and puts 2 into the pool, and the circle's text switches
        // from "Tap me" to its value.
        Do(Tap(FirstCircle));
        Assert.Equal("3 ", FirstCircle.value.numberString);
        Assert.Equal("2 ", Pool);
        // A tap at (0, -4), away from the circle, changes neither the pool nor the text.
        Do("tap 0 -4");
        Assert.Equal("2 ", Pool);
        Assert.Equal("3 ", FirstCircle.valueText.text);
    }

    [Fact]
    public void CollectingMovesThePoolIntoThePointsEveryFiveSecondsWithAnInterstitialEveryThird()
    {
        Start();
        Do("wait 1", Tap(FirstCircle), "click Collect");
        Assert.Equal("2 ", Points);
        Assert.Equal("0 ", Pool);
        Assert.Contains("Sound: costIncrease", Log);
        // Only 4.5 seconds have passed since the first collect, which is under the five-second
        // wait, so the button is still off.
        Do("wait 4.5");
        Assert.False(Find<Button>("Collect").interactable);
        // This is the second collect. The interstitial must not appear until the third.
        Do("wait 1", "click Collect", "wait 5");
        Assert.DoesNotContain("Ad: interstitial shown", Log);
        Do("click Collect");
        Assert.Contains("Ad: interstitial shown", Log);
    }

    [Fact]
    public void TheShopSellsTheFirstBallFreeThenBallsAndTapDamageForPoints()
    {
        Start();
        Do("wait 1");
        Assert.False(Find<Button>("Shop2").interactable);
        PointsManager.instance.AddPoints(new Number(100, 0), true);
        Do("click Collect", "click Shop2");
        Assert.Equal(1, LevelManager.instance.ballLevels[1]);
        Assert.Equal("20 ", Points);
        Do("click Shop0");
        // After one Shop0 purchase, the next damage shown is 3 and its cost 22.
        Assert.Equal("3 ", Shown("Shop0Damage"));
        Assert.Equal("22 ", Shown("Shop0Cost"));
        Do(Tap(FirstCircle));
        Assert.Equal(2, TouchBreakerManager.instance.level);
        // At touch level 2 a single tap leaves the first circle at 2, one lower than the 3 that a
        // first-level tap leaves in the tapping test.
        Assert.Equal("2 ", FirstCircle.value.numberString);
        Assert.False(Find<Button>("Shop0").interactable);
        Do("click Shop1");
        Assert.Equal(1, LevelManager.instance.ballLevels[0]);
        Assert.Equal("5 ", Points);
        PointsManager.instance.AddPoints(new Number(100, 0));
        // Holding Shop1 for one second buys more than once, which pushes the first ball past level
        // 2.
        Do("hold Shop1 1");
        Assert.True(LevelManager.instance.ballLevels[0] > 2);
    }

    [Fact]
    public void RewardedVideosStartBoostersThatCountDownAndExtendButASkippedOneDoesNot()
    {
        Start();
        AdNetworksManager.instance.watchesRewardedVideoToEnd = false;
        Do("wait 1", "click BoostersTab", "click TouchBoost");
        // The skipped video logs its warning and starts no booster, so the label keeps its idle
        // text.
        Assert.Contains("you must watch the entire video", Log);
        Assert.Equal("Tap damage x2", Shown("TouchTime"));
        AdNetworksManager.instance.watchesRewardedVideoToEnd = true;
        Do("click TouchBoost", "click CashBoost");
        Assert.Equal("Time: 5m 0s", Shown("TouchTime"));
        Do("wait 1", "click TouchExtend");
        // 300 seconds, minus the 1 that ran, plus another 300, gives 599 seconds, shown as 9m 59s.
        Assert.Equal("Time: 9m 59s", Shown("TouchTime"));
        Do(Tap(FirstCircle));
        // The plain tap in the tapping test left the circle at 3 with 2 in the pool. With both
        // boosters running, the circle is left at 1 and the pool gets 8.
        Assert.Equal("1 ", FirstCircle.value.numberString);
        Assert.Equal("8 ", Pool);
    }

    [Fact]
    public void ThePowerBoosterDoublesWhatTheBallsDeal()
    {
        Start();
        Do("click BoostersTab", "click PowerBoost", "click UpgradeTab", "click Shop1");
        // At most 6000 frames of 1/60 s, which is 100 seconds of game time, waiting for the pool
        // to first change.
        for (int i = 0; i < 6000 && Pool == "0 "; i++)
            Engine.Frame();
        Assert.Equal("2 ", Pool);
    }

    [Fact]
    public void TheTabsShowOneMenuAtATime()
    {
        Start();
        // GameObject.Find returns only active objects, so null here means that menu's object is
        // switched off.
        Assert.NotNull(GameObject.Find("Shop0"));
        Assert.Null(GameObject.Find("TouchBoost"));
        Do("click BoostersTab");
        Assert.Null(GameObject.Find("Shop0"));
        Assert.NotNull(GameObject.Find("TouchBoost"));
        Assert.Equal(GUIEngine.instance.ActiveColor, GUIEngine.instance.powerupsMenuButton.image.color);
        Do("click SettingsTab");
        Assert.Null(GameObject.Find("TouchBoost"));
        Assert.NotNull(GameObject.Find("Sound"));
        Do("click UpgradeTab");
        Assert.NotNull(GameObject.Find("Shop0"));
    }

    [Fact]
    public void SoundsPlayUntilTheMuteButtonTurnsThemOff()
    {
        Start();
        Do("click SettingsTab", "click Sound");
        Assert.Equal("Turn On", Shown("SoundLabel"));
        int played = Count("Sound: ");
        Do("click UpgradeTab", "click Shop1");
        Assert.Equal(played, Count("Sound: "));
        Do("click SettingsTab", "click Sound");
        Assert.Equal("Turn Off", Shown("SoundLabel"));
        // Turning the sound back on logs its click. The count of clicks therefore equals every
        // sound logged before, plus one.
        Assert.Equal(played + 1, Count("Sound: click"));
    }

    [Fact]
    public void ProgressIsSavedEveryThreeSecondsAndOnPauseAndQuitThenRestored()
    {
        // Played on a phone whose locale writes 1,5 and groups thousands with dots.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Start();
            // After 1 + 1.5 = 2.5 seconds, nothing has been saved yet. The extra 0.6 seconds
            // brings the total to 3.1, past the three-second save.
            Do("wait 1", "click Shop1", "wait 1.5");
            Assert.Equal(0, PlayerPrefs.GetInt("BALL_LEVEL_0"));
            Do("wait 0.6");
            Assert.Equal(1, PlayerPrefs.GetInt("BALL_LEVEL_0"));
            PointsManager.instance.AddPoints(new Number(1.5f, 1), true);
            // Pausing must save the points straight away, without waiting for the timer.
            Do("click Collect", "pause");
            Assert.Equal(PointsManager.instance.points.value, PlayerPrefs.GetFloat("GAME_POINTS_VALUE"));
            Do("resume", "click Shop0", "quit");
            string points = Points;
            Vector3[] circles = CirclesManager.instance.circles.Select(c => c.transform.position).ToArray();
            // The game is restarted from the saved prefs, and the circles must come back within
            // 0.01 of where they were.
            Start(false);
            Do("wait 1");
            Assert.Equal(points, Points);
            Assert.Equal(2, TouchBreakerManager.instance.level);
            Assert.Equal(1, LevelManager.instance.ballLevels[0]);
            Assert.Equal(circles.Length, CirclesManager.instance.circles.Count);
            for (int i = 0; i < circles.Length; i++)
                Assert.True(Vector3.Distance(circles[i], CirclesManager.instance.circles[i].transform.position) < 0.01f);
        }
        finally
        {
            // CurrentCulture stays set on the thread, so restoring it keeps later tests on the
            // invariant format.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
    }

    /// <summary>As if the game had been quit that long ago with the first ball bought.</summary>
    static void Away(double seconds)
    {
        PlayerPrefs.SetInt("BALL_LEVEL_0", 1);
        // TIME_ONQUIT holds seconds since a fixed reference time. Subtracting the absence makes
        // the last quit appear that many seconds ago.
        double now = (DateTime.UtcNow - new DateTime(2017, 10, 8)).TotalSeconds;
        PlayerPrefs.SetString("TIME_ONQUIT", (now - seconds).ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void PointsEarnedWhileAwayAreOfferedOnTheNextStart()
    {
        PlayerPrefs.DeleteAll();
        Away(1000);
        Start(false);
        Do("wait 2");
        // Being away 1000 seconds with the first ball at level 1 offers 500 points.
        Assert.Equal("500 ", Shown("IdlePoints"));
        Do("click CollectIdle", "quit");
        Assert.Equal("500 ", Points);
        Assert.Null(GameObject.Find("CollectIdle"));
        Away(1000);
        Start(false);
        Do("wait 2", "click CollectX2");
        // 500 already held plus twice another 500 gives 1500, shown as 1.50k.
        Assert.Equal("1.50k", Points);
        Assert.Contains("Congratulations! You've collected twice the points.", Log);
        Assert.Null(GameObject.Find("CollectX2"));
    }

    [Fact]
    public void TheStoreRefusesPaymentsAndAnAcceptedOneInvokesTheItemsEvent()
    {
        Start();
        Purchasable bought = null;
        Purchaser.instance.purchaseItems[0].onSuccesfulPurchase.AddListener(item => bought = item);
        Do("click SettingsTab", "click BuyCoins");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: coins_pack, PurchaseFailureReason: PaymentDeclined", Log);
        Assert.Null(bought);
        // acceptsPayment is static and shared by every test, so it is reset in finally to leave
        // the store declining again.
        UnityEngine.Purchasing.UnityPurchasing.acceptsPayment = true;
        try
        {
            Do("click BuyCoins");
        }
        finally
        {
            UnityEngine.Purchasing.UnityPurchasing.acceptsPayment = false;
        }
        Assert.Same(Purchaser.instance.purchaseItems[0], bought);
    }

    [Fact]
    public void SharingPassesTheTextToTheAndroidPluginAndNeedsAnActivity()
    {
        // Needs no Start, because the call only goes through the Android bridge, which logs it.
        SharingMessenger.shareText("Beat my score", "com.example.game", "Share");
        Assert.Contains("FBSharingAndroid.ShareText(com.unity3d.player.UnityPlayer.currentActivity, Beat my score, com.example.game, Share)", Log);
        Assert.Throws<MissingReferenceException>(() => new SharingMessenger(null));
    }

    [Fact]
    public void NumberTesterAddsOnWAndSubtractsOnS()
    {
        Start();
        NumberTester tester = new GameObject("NumberTester").AddComponent<NumberTester>();
        tester.numberToAdd = new Number(1.5f, 1);
        // One frame lets the new component start before any key is pressed. Each Press holds only
        // for the next frame.
        Engine.Frame();
        Input.Press(KeyCode.W);
        Engine.Frame();
        Input.Press(KeyCode.W);
        Engine.Frame();
        // Each W adds numberToAdd, which is 1.50k, and S takes it away again: two Ws give 3.00k,
        // then one S gives 1.50k.
        Assert.Equal("3.00k", tester.newNumber.numberString);
        Input.Press(KeyCode.S);
        Engine.Frame();
        Assert.Equal("1.50k", tester.newNumber.numberString);
    }
}
