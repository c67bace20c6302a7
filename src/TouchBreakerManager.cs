using UnityEngine;

/// <summary>
/// The tap damage: a tap on a circle deals the current level's damage, multiplied while the touch
/// booster is active. Damage and price grow with level as Ball's do.
/// </summary>
public class TouchBreakerManager : MonoBehaviour
{
    public static TouchBreakerManager instance;

    public int level = 1;
    public int baseValueType;
    public float baseValue = 1.0f;
    public float priceBaseValue;
    public int priceBaseValueType;
    public float damageIncreaseMultiplier = 1.25f;
    public float priceIncreaseMultiplier = 1.25f;
    private int savedLevel;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Any change to the level, a purchase or a restore, refreshes the shop as Ball's does.
        if (savedLevel != level)
        {
            savedLevel = level;
            UpgradeMenu.instance.CalculateAllButtonsProperties();
        }
        if (!Input.GetMouseButtonDown(0))
            return;
        Collider2D touched = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        HitCircle circle = touched == null ? null : touched.GetComponent<HitCircle>();
        if (circle == null)
            return;
        Number damage = getCurrentLevelDamageNumber();
        if (PowerUpsManager.instance.touchBooster.IsActive())
        {
            damage = damage.Multiply(new Number(PowerUpsManager.instance.touchBooster.boostMultiplier, 0));
        }
        circle.TakeDamage(damage);
    }

    public void IncreaseLevel()
    {
        level++;
    }

    public Number getCurrentLevelDamageNumber()
    {
        Number num = new Number(0, 0);
        num.AssingValue(baseValue, baseValueType, level, damageIncreaseMultiplier, 0);
        return num;
    }

    public Number getNextLevelPriceNumber()
    {
        Number num = new Number(0, 0);
        num.AssingValue(priceBaseValue, priceBaseValueType, level + 1, priceIncreaseMultiplier, 0);
        return num;
    }
}
