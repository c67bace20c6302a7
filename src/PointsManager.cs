using UnityEngine;
using System;
using System.Collections;

public class PointsManager : MonoBehaviour
{
    public static PointsManager instance;
    public Number points; //Total points variable using numbers system (Scriptable Object for testing purpose)
    public Number collectPointsPool; //Total points obtained by user and not collected yet (Scriptable Object for testing purpose)
    public Number idlePointsPool; //Points earned when idle for certain time (Scriptable Object for testing purpose)

    bool collectFromIdleMenu = false; //To see if the collect method must do something in the idle screen or in the shop menu
    public CollectMenu startCollectMenu; //Idle   multip screen

    public bool canCollect = true; //A bool to prevent the player from spamming the collect button to earn points

    /// <summary>
    /// Replaces any inspector-assigned Numbers with fresh zero values, so each session starts at
    /// zero. The last instance to wake becomes the static instance.
    /// </summary>
    void Awake()
    {
        instance = this;
        points = new Number(0, 0);
        collectPointsPool = new Number(0, 0);
        idlePointsPool = new Number(0, 0);
    }

    //Add points 
    public void AddPoints(Number numberToAdd, bool addToPool = false, bool addToIdle = false)
    {

        if (!addToPool)
        {
            points.Sum(numberToAdd);
        }
        else
        {
            // addToIdle only matters when addToPool is true. Otherwise the points go straight to
            // the total.
            if (!addToIdle)
            {
                collectPointsPool.Sum(numberToAdd);
            }
            else
            {
                idlePointsPool.Sum(numberToAdd);
            }

        }
    }

    //Only used with level upgrades
    //This method substracts total needed points to upgrade the item
    public void SubtractItemCost(Number cost)
    {
        points.Sum(cost, true);
        // Refreshes the upgrade buttons so they reflect the reduced total.
        UpgradeMenu.instance.CalculateAllButtonsProperties();
    }

    //This method gives the player points earned time spent out of the game
    //Note that 'time' is in seconds
    public void GiveIdlePoints(double totalSecondsElapsed, double cashBoosterTimeElapsed, double powerBoosterTimeElapsed)
    {
        // Idle time earns at half rate, so 100 seconds away pays like 50 seconds of play.
        double divisionTimeForEfficiency = 2; //How much the time will be divided by
        //First, make the time boosters efficient
        double sharedPowerAndCashTime;

        // Splits the time away into four separate spans. This assumes the shorter booster ran
        // inside the longer one and neither exceeds totalSecondsElapsed. Example: total 100, cash
        // 20 and power 30 give shared 20, power-only 10, cash-only 0 and unboosted 70.
        if (cashBoosterTimeElapsed < powerBoosterTimeElapsed)
        {
            sharedPowerAndCashTime = cashBoosterTimeElapsed;
            totalSecondsElapsed -= powerBoosterTimeElapsed;
            powerBoosterTimeElapsed -= cashBoosterTimeElapsed;
            cashBoosterTimeElapsed = 0;
        }
        else
        {
            sharedPowerAndCashTime = powerBoosterTimeElapsed;
            totalSecondsElapsed -= cashBoosterTimeElapsed;
            cashBoosterTimeElapsed -= powerBoosterTimeElapsed;
            powerBoosterTimeElapsed = 0;
        }

        Number normalTime = DoubleToNumber(totalSecondsElapsed / divisionTimeForEfficiency);
        Number efficientPowerTime = DoubleToNumber(sharedPowerAndCashTime / divisionTimeForEfficiency);
        Number efficientCashTime = DoubleToNumber(cashBoosterTimeElapsed / divisionTimeForEfficiency);
        Number efficientBoosterTime = DoubleToNumber(powerBoosterTimeElapsed / divisionTimeForEfficiency);
        //Get the total number of ball values per second of every unlocked ball
        Number totalBallsValueSum = new Number(0, 0);
        foreach (Ball ball in BallsContainer.instance.balls)
        {
            // Only balls at level 1 or above add to the per-second value.
            if (LevelManager.instance.ballLevels[ball.ballIndex] >= 1)
                totalBallsValueSum.Sum(ball.value);
        }

        Debug.Log(totalBallsValueSum.value + " val");
        //The multpiers from boosters
        Number cashBoosterMultiplier = new Number(PowerUpsManager.instance.cashBooster.boostMultiplier, 0);
        Number powerBoosterMultiplier = new Number(PowerUpsManager.instance.powerBooster.boostMultiplier, 0);
        Number widePowerBallMultiplierWhenBooster = totalBallsValueSum.Multiply(powerBoosterMultiplier);
        Number pointsToGetFromIdle = new Number(0, 0);

        // Shared time gets both multipliers. Cash-only time gets the cash multiplier, power-only
        // time gets the power multiplier, and unboosted time gets only the base sum.
        pointsToGetFromIdle.Sum(efficientPowerTime.Multiply(cashBoosterMultiplier).Multiply(widePowerBallMultiplierWhenBooster));
        pointsToGetFromIdle.Sum(efficientCashTime.Multiply(cashBoosterMultiplier).Multiply(totalBallsValueSum));
        pointsToGetFromIdle.Sum(efficientBoosterTime.Multiply(widePowerBallMultiplierWhenBooster));
        pointsToGetFromIdle.Sum(normalTime.Multiply(totalBallsValueSum));

        AddPoints(pointsToGetFromIdle, true, true);

        
        // Zero means both value and valueType are 0. In that case the menu is hidden because there
        // is nothing to collect.
        if (pointsToGetFromIdle.value == 0 && pointsToGetFromIdle.valueType == 0)
        {
            //It can't collect coins if idle time points are zero
            startCollectMenu.gameObject.SetActive(false);
        }
        else if (CollectMenu.rewardDouble) {

            // When rewardDouble is set, the menu's active state is left as it is.
            Debug.Log("PointsManager: rewardDouble:true");
        }
        else
        {
            Debug.Log("PointsManager: rewardDouble:false");
            startCollectMenu.gameObject.SetActive(true);
        }

        Debug.Log("Added points " + pointsToGetFromIdle.numberString);

        // Animates the whole idle pool, which may still hold earlier grants that were not
        // collected.
        NumberTextEffect.instance.DoTextEffect(startCollectMenu.pointsText, idlePointsPool);
    }

    //Convert a double to a Number
    public Number DoubleToNumber(double value)
    {
        // Scales by 1000 per step, so 1,500,000 becomes 1.5 with type 2. The 999.9 threshold also
        // turns 999.95 into about 0.99995 with type 1.
        int _ValueType = 0;
        while (value > 999.9f){
            _ValueType++;
            value /= 1000;
        }
  
        return new Number((float)value, _ValueType);
    }

    //Collect points from idle screen
    public void CollectIdleMenu(bool collectx2)
    {
        // Collect reads this flag to pick the idle pool. It is cleared right after so button
        // collects use collectPointsPool.
        collectFromIdleMenu = true;
        Collect(collectx2);
        collectFromIdleMenu = false;
    }

    //Collect method
    public void Collect(bool collectX2 = false)
    {

        // This also blocks idle-menu collects during the button cooldown, even though only button
        // collects start that cooldown.
        if (!canCollect)
            return;

        SoundsManager.instance.play(SoundsManager.SoundTypes.costIncrease);
        // The payout is read from the pool before the pool is reset below, so keep this order.
        Number _pointsToAdd = new Number(0, 0);
        if (!collectFromIdleMenu)
        {
            _pointsToAdd.Sum(collectPointsPool, false, true);
        }
        else
        {
            
            _pointsToAdd.Sum(idlePointsPool, false, true);
        }


        if (!collectX2)
        {
            //Add points. The number type is ignored
            AddPoints(_pointsToAdd);
            NumberTextEffect.instance.DoTextEffect(NumberTextEffect.instance.plusTextEffect, _pointsToAdd, true);
            Debug.Log("Collect from button: Show Interstitial here");
        }
        else
        {
            //Add points. The number type is ignored
            Number numberMultiplied = new Number(2f, 0);
            // Doubling applies only to this payout. The pool is reset the same way in both cases.
            Number _pointsDobles = _pointsToAdd.Multiply(numberMultiplied);

            AddPoints(_pointsDobles);

            NumberTextEffect.instance.DoTextEffect(NumberTextEffect.instance.plusTextEffect, _pointsDobles, true);
        }

        if (!collectFromIdleMenu){
            //Now set pool points to 0
            collectPointsPool.Sum(new Number(0, 0), false, true);

            StartCoroutine(CollectWaitTime());
        }


        if (collectFromIdleMenu )
        {
          
            idlePointsPool.Sum(new Number(0, 0), false, true);
        }
        UpgradeMenu.instance.CalculateAllButtonsProperties();


    }

    /// <summary>
    /// Keeps canCollect false for 5 seconds of scaled game time.
    /// </summary>
    IEnumerator CollectWaitTime()
    {
        canCollect = false;
        yield return new WaitForSeconds(5);
        canCollect = true;
    }

}
