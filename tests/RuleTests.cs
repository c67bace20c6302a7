/*
 * Checks the game's rules in two ways. The Number tests build values directly and never start the
 * game. The remaining tests call Play's Start, which clears PlayerPrefs unless told otherwise,
 * seeds Random with 7, builds the scene and runs one frame; they then run text commands through Do
 * and read the manager singletons and UI texts. Play's Dispose fails any test whose captured log
 * contains "Exception".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on, where a fault would hide.</summary>
public class RuleTests : Play
{
    /// <summary>
    /// Number.Sum changes the number in place and returns a bool. This helper returns the changed
    /// number, so one assert can check the formatted result.
    /// </summary>
    static Number Sum(Number number, Number other, bool decrease = false)
    {
        number.Sum(other, decrease);
        return number;
    }

    [Fact]
    public void NumbersCarryIntoTheNextUnitAndBorrowBackOnSubtraction()
    {
        // 999 + 1.4 = 1000.4 ones carries into the next unit and shows as "1.00k". At unit 0 the
        // text ends in a space instead of a suffix.
        Assert.Equal("1.00k", Sum(new Number(999, 0), new Number(1.4f, 0)).numberString);
        Assert.Equal("1.50k", Sum(new Number(1, 1), new Number(500, 0)).numberString);
        // 1.5k − 1k borrows back down to 500 ones.
        Assert.Equal("500 ", Sum(new Number(1.5f, 1), new Number(1, 1), true).numberString);
        Assert.Equal("1.00m", Sum(new Number(999, 1), new Number(1000, 0)).numberString);
    }

    [Fact]
    public void SubtractingToZeroOrBelowReportsFalseAndLeavesZero()
    {
        Number number = new Number(5, 0);
        // 5 − 3 leaves 2 and reports true. Taking the last 2 reaches zero, and that counts as a
        // failed subtraction.
        Assert.True(number.Sum(new Number(3, 0), true));
        Assert.False(number.Sum(new Number(2, 0), true));
        Assert.Equal(0, number.value);
        Number big = new Number(1, 1);
        // 1k − 2k goes below zero across units and ends at zero.
        Assert.False(big.Sum(new Number(2, 1), true));
        Assert.Equal("0 ", big.numberString);
    }

    [Fact]
    public void MultiplyAndDivideWorkAcrossUnits()
    {
        Assert.Equal("6.00m", new Number(2, 1).Multiply(new Number(3, 1)).numberString);
        // Unit 0 shows no decimals, so 2.5 × 1 shows as "2 ".
        Assert.Equal("2 ", new Number(2.5f, 0).Multiply(new Number(1, 0)).numberString);
        Number half = new Number(3, 1).Divide(new Number(2, 0));
        Assert.Equal((1.5f, 1), (half.value, half.valueType));
        // 1 ÷ 2k stays at unit 0 as the fraction 0.0005.
        Number small = new Number(1, 0).Divide(new Number(2, 1));
        Assert.Equal((0.0005f, 0), (small.value, small.valueType));
    }

    [Fact]
    public void AssingValueGrowsByLevelExceptForTheSpecialTypes()
    {
        Number number = new Number(0, 0);
        // The expected values match base × growth^(level − 1): 5 × 1.5² = 11.25 shows "11 ", and
        // 2³⁹ ≈ 549.8 billion shows "550b".
        number.AssingValue(5, 0, 3, 1.5f);
        Assert.Equal("11 ", number.numberString);
        number.AssingValue(1, 0, 40, 2);
        Assert.Equal("550b", number.numberString);
        // With type 1, level 39 gives the level itself, but level 40 grows like the default.
        number.AssingValue(1, 0, 39, 2, 1);
        Assert.Equal("39 ", number.numberString);
        number.AssingValue(1, 0, 40, 2, 1);
        Assert.Equal("550b", number.numberString);
        // With type 2, the level itself is the value, and level 0 gives 1.
        number.AssingValue(1, 0, 62, 2, 2);
        Assert.Equal("62 ", number.numberString);
        number.AssingValue(7, 0, 0, 2, 2);
        Assert.Equal("1 ", number.numberString);
    }

    [Fact]
    public void NumbersShowTwoThenOneThenNoDecimals()
    {
        // Below 10 a number shows two decimals, below 100 it shows one, and from 100 up it shows
        // none.
        Assert.Equal("5.12k", new Number(5.123f, 1).numberString);
        Assert.Equal("12.3m", new Number(12.34f, 2).numberString);
        Assert.Equal("123b", new Number(123.4f, 3).numberString);
        Assert.Equal("7 ", new Number(7.4f, 0).numberString);
        Assert.Equal("1.00bQ", new Number(1, 8).numberString);
    }

    [Theory]
    [InlineData(20, 30, "105 ")]
    [InlineData(30, 20, "110 ")]
    public void IdlePointsSplitTheTimeAwayBetweenTheBoosters(double cashSeconds, double powerSeconds, string expected)
    {
        Start();
        // The first ball is bought before the idle points are computed.
        Do("click Shop1", "wait 0.1");
        PowerUpsManager.instance.cashBooster.boostMultiplier = 3;
        // A 3× cash booster yields more when the longer of the two times goes to cash: 110 against
        // 105.
        PointsManager.instance.GiveIdlePoints(100, cashSeconds, powerSeconds);
        Assert.Equal(expected, PointsManager.instance.idlePointsPool.numberString);
    }

    [Fact]
    public void SavedPositionsAreReadWithOrWithoutParentheses()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("CIRCLE_POSITION_0", "1.5,-2,0");
        PlayerPrefs.SetString("CIRCLE_POSITION_1", "(-1.25, 0.5, 0)");
        // Passing false keeps the two positions saved just above. One uses bare commas and the
        // other uses parentheses with spaces.
        Start(false);
        Assert.Equal(new Vector3(1.5f, -2, 0), CirclesManager.instance.circles[0].transform.position);
        Assert.Equal(new Vector3(-1.25f, 0.5f, 0), CirclesManager.instance.circles[1].transform.position);
    }

    [Fact]
    public void OnlyTheFirstBallIsFreeAndAButtonNeedsTheWholeCost()
    {
        Start();
        Assert.True(Find<Button>("Shop1").interactable);
        Assert.Equal("0 ", Shown("Shop1Cost"));
        PointsManager.instance.AddPoints(new Number(79, 0));
        // The buttons only refresh on this call, so it follows each AddPoints.
        UpgradeMenu.instance.CalculateAllButtonsProperties();
        Assert.False(Find<Button>("Shop2").interactable);
        PointsManager.instance.AddPoints(new Number(1, 0));
        UpgradeMenu.instance.CalculateAllButtonsProperties();
        Assert.True(Find<Button>("Shop2").interactable);
        // The first ball costs nothing, so points stay at 80. Its next price then shows 10.
        Do("click Shop1", "wait 0.1");
        Assert.Equal("10 ", Shown("Shop1Cost"));
        Assert.Equal("80 ", Points);
    }

    [Fact]
    public void TheCashBoosterMultipliesTheLastValueOfAKilledCircle()
    {
        Start();
        PowerUpsManager.instance.cashBooster.Activate();
        HitCircle circle = CirclesManager.instance.circles[0];
        // The 100 damage kills the circle. The pool holds 10 and the circle leaves the list.
        circle.TakeDamage(new Number(100, 0));
        Assert.Equal("10 ", PointsManager.instance.collectPointsPool.numberString);
        Assert.DoesNotContain(circle, CirclesManager.instance.circles);
    }

    [Fact]
    public void DurationsLeaveOutLeadingZeroParts()
    {
        Assert.Equal("1h 2m 5", Util.getDurationString(3725));
        // Zero minutes still show once hours are present.
        Assert.Equal("1h 0m 5", Util.getDurationString(3605));
        Assert.Equal("4m 59", Util.getDurationString(299));
        Assert.Equal("42", Util.getDurationString(42));
    }

    [Fact]
    public void AStartCommandItCannotReadGetsTheCommandsLineAndTheGameGoesOn()
    {
        Start();
        // "wait" with no time, "tap" with one coordinate, "wait abc" and "hold" each log one
        // "Commands: " line. The final click still buys ball level 1.
        Do("wait", "tap 1", "wait abc", "hold Shop1", "click Shop1");
        Assert.Equal(4, Count("Commands: "));
        Assert.Equal(1, LevelManager.instance.ballLevels[0]);
    }
}
