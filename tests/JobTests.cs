using UnityEngine;
using Xunit;

public class JobTests : Play
{
    [Fact]
    public void ARoundWearsTheCirclesDownAndRaisesTheLevel()
    {
        Start();
        Assert.Equal(2, CirclesManager.instance.circles.Count);
        Do("click Shop1");
        for (int i = 0; i < 300 && LevelManager.instance.level == 1; i++)
            Do("wait 1");
        Assert.Equal(2, LevelManager.instance.level);
        Assert.Equal("10 ", PointsManager.instance.collectPointsPool.numberString);
        Do("wait 1");
        Assert.Equal(12, CirclesManager.instance.circles.Count);
    }
}
