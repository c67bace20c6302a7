/*
 * Tracks the level, sums the values of all live circles each frame into a ratio against a total,
 * and starts a new round when the circle list is empty. Start caps the frame rate, shows a banner,
 * and shows an intro popup at level 1 or below. OverrideTotalCircleValues, called by
 * CirclesManager on each spawn and removal, sets the total to one circle's level-scaled value
 * times the circle count for the level.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public int[] ballLevels;

    public Number levelCompletionCurrentValue;
    public Number totalCircleValue;
    public Number levelCompletionLerperNumber;

    public bool tutorialHitCircleSet = false;

    public Transform BallsContainer;

    public int level = 1;

    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;

        AdNetworksManager.instance.ShowBanner();

        if (level <= 1)
        {
            Util.ShowPopUp(Application.productName, "Defeat the devils by tapping or unlocking emojis to fight them");
        }

        totalCircleValue = new Number(0, 0);
        levelCompletionLerperNumber = new Number(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        CheckLevelIncrease();
    }

    void CheckLevelIncrease()
    {
        levelCompletionCurrentValue = new Number(0, 0);
        foreach(HitCircle circle in CirclesManager.instance.circles)
        {
            levelCompletionCurrentValue.Sum(circle.value, false, false, false);
        }
        // Remaining value as a share of the total; 1 means no damage yet.
        levelCompletionLerperNumber = levelCompletionCurrentValue.Divide(totalCircleValue); 

        if (CirclesManager.instance.circles.Count == 0)
        {
            // Spawning happens before level++, so the OverrideTotalCircleValues it triggers still
            // reads the previous level.
            CirclesManager.instance.SpawnCircles(CirclesManager.instance.CirclesToSpawnEachRound);
            level++;
            Debug.Log("Level Increased");
        } 
    }

    public void OverrideTotalCircleValues()
    { 
        // With no circles the previous total is kept.
        if (CirclesManager.instance.circles.Count == 0)
            return;
        Number val = new Number(0, 0);
        // Uses the first circle's settings as the value every circle shares.
        val.AssingValue(CirclesManager.instance.circles[0].baseValue, 
            CirclesManager.instance.circles[0].baseValueType, instance.level, 
            CirclesManager.instance.circles[0].levelIncreaseMultiplier, 0);
        totalCircleValue = new Number(0, 0);
        totalCircleValue.Sum(val, false, false, false); 
        int total = CirclesManager.instance.CirclesToSpawnEachRound;
        if (instance.level == 1)
            total = CirclesManager.instance.CirclesToSpawnInFirstPlay;
        // Adds (count - 1) copies to the one already held: with value v and 12 circles, v + 11v =
        // 12v; at level 1 with 2 circles, v + v = 2v.
        Number multipliedValue = totalCircleValue.Multiply(new Number(total - 1, 0));
        totalCircleValue.Sum(multipliedValue, false, false, false);        
    }

    private void Awake()
    {
        instance = this;
    }
}
