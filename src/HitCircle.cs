/*
 * A circle target holding a Number value that balls wear down, turning the value removed into
 * points and dying when the hit's Sum returns false. Start records scale, sets the starting value
 * from base value and current level, plays a scale-in, and after 0.6 s may claim the single
 * tutorial role through a LevelManager flag. Update shows the value text and tints the sprite
 * through three color stages by the fraction of damage taken. Hits from balls, scaled by
 * PowerUpsManager's boosters, go through TakeDamage, which pays PointsManager and calls Die, where
 * CirclesManager removes the circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitCircle : MonoBehaviour
{
    public GameObject DestructionEffect;
    /// <summary>
    /// Denominator of the damage fraction used for coloring.
    /// </summary>
    Number startingValue;
    public Number value;
    public Number damageTaken;
    Number colorLerper;

    public int baseValueType;
    public float baseValue = 5;
    public float levelIncreaseMultiplier = 1.5f;

    public TextMesh valueText;
    public Color normalTextColor, tutorialColor;
    public Color hitTextColor = Color.black; 
    public SpriteRenderer sprite;
    public Color baseSpriteColor;
    public Color mid1Color; 
    public Color mid2Color;
    public Color mid3Color;

    Vector3 startingScale;
    /// <summary>
    /// Set only by CheckTutorialCircle; Update clears it once the value leaves its base or the
    /// level passes 1.
    /// </summary>
    bool tutorialCircle = false;

    float lerpVal;
    /// <summary>
    /// True while SpawnAnimation runs, so TakeDamage does not stop that coroutine mid scale-in.
    /// </summary>
    bool isSpawning = false; 
    private void Awake()
    {
        // Created in Awake, which runs on Instantiate, so value exists for LevelManager's
        // per-frame sum before Start sets it.
        damageTaken = new Number(0, 0);
        value = new Number(0, 0);
        colorLerper = new Number(0, 0);
    }
    // Start is called before the first frame update
    void Start()
    {
        startingScale = transform.localScale;

        LoadCircle(true, null);
        StartCoroutine(SpawnAnimation());
        StartCoroutine(CheckTutorialCircle());
    }

    public void LoadCircle(bool onStart = true, Number numb = null)
    {
        if (!onStart)
        { 
            // When onStart is false numb is folded into the current value, so numb must not be
            // null.
            value.Sum(numb, false, true, false);           
        }
        else
        { 
            value.AssingValue(baseValue, baseValueType, LevelManager.instance.level, levelIncreaseMultiplier, 3);
        }

        startingValue = new Number(0, 0);
        // startingValue is rebuilt on every call from the current level, whatever onStart is.
        startingValue.AssingValue(baseValue, baseValueType, LevelManager.instance.level, levelIncreaseMultiplier, 3);     
        startingValue.Sum(startingValue, false, true, false);    
    }

    void UpdateSpriteColor()
    {
        Number val = new Number(value.value, value.valueType);
        // damageTaken starts as a copy of startingValue, has the current value applied with the
        // same Sum flags as a hit, then is divided by startingValue into colorLerper.
        damageTaken = new Number(startingValue.value, startingValue.valueType);
        damageTaken.Sum(val, true, false, false);
        colorLerper = damageTaken.Divide(startingValue);
        try
        { 
            if(damageTaken.valueType >= startingValue.valueType)
            { 
                float lerp = colorLerper.value;

                Color sourceColor = baseSpriteColor;
                Color targetColor = mid1Color;
                
                // Scales the fraction over the three color segments: 0.1 gives 0.4 from base to
                // mid1; 0.3 gives 1.2, reduced to 0.2 from mid1 to mid2; 0.6 gives 2.4, reduced to
                // 0.4 from mid2 to mid3. Past 0.75 the result exceeds 1 and Color.Lerp clamps, so
                // the sprite stays at mid3.
                lerpVal = lerp * 4;
                if (lerpVal >= 1)
                {
                    lerpVal = lerpVal - 1;
                    sourceColor = mid1Color;
                    targetColor = mid2Color;
                }
                if (lerpVal >= 1)
                {
                    lerpVal = lerpVal - 1;
                    sourceColor = mid2Color;
                    targetColor = mid3Color;
                }
                sprite.color = Color.Lerp(sourceColor, targetColor, lerpVal); 
            } 
        }
        catch { }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        getDamageFromBall(collision.gameObject.GetComponent<Ball>());
    }     
    /// <summary>
    /// Also fires every physics step of contact, so a ball resting on the circle keeps dealing
    /// damage.
    /// </summary>
    void OnCollisionStay2D(Collision2D collision) //for DPS
    {
        getDamageFromBall(collision.gameObject.GetComponent<Ball>());
    }
    
    void getDamageFromBall(Ball ball)
    {
        Number _val = new Number(0, 0);
        // The ball's value is summed into a fresh zero Number before any power-booster multiply.
        _val.Sum(ball.value, false, false, false);
        if (PowerUpsManager.instance.powerBooster.IsActive())
        {
            _val = _val.Multiply(new Number(PowerUpsManager.instance.powerBooster.boostMultiplier, 0));
        }
        TakeDamage(_val);
    }       
     
    public void TakeDamage(Number HitVal)
    { 
        if(!isSpawning)
        { 
            // Stops every running coroutine on this circle, restarting the hit animation; a hit
            // within the first 0.6 s also cancels CheckTutorialCircle.
            StopAllCoroutines();
            StartCoroutine(HitScaleAnimation());
            
        } 
        Number valueToDeal = HitVal;
        StartCoroutine(HitColorAnimation());
        // Snapshot before the hit, so the killing blow pays only the value that remained, not the
        // full hit.
        Number oldValue = new Number(value.value, value.valueType);
        if (!value.Sum(valueToDeal, true, false, false))
        {
            if (PowerUpsManager.instance.cashBooster.IsActive())
            {
                oldValue = oldValue.Multiply(new Number(PowerUpsManager.instance.cashBooster.boostMultiplier, 0));
            }
            PointsManager.instance.AddPoints(oldValue, true, false); 
            Die();
        }			
		else
		{
            if (PowerUpsManager.instance.cashBooster.IsActive())
            {
                valueToDeal = valueToDeal.Multiply(new Number(PowerUpsManager.instance.cashBooster.boostMultiplier, 0));
            }

            PointsManager.instance.AddPoints(valueToDeal, true, false); 
		} 
    }
    IEnumerator HitScaleAnimation()
    {
        float lerper = 0;
        float lerperTime = 0.1f;
        // Shrinks to 90% over about 0.1 s, then grows back over the same time.
        Vector3 targetScale = startingScale * 0.9f;
        while (lerper <= 1)
        {
            lerper += Time.deltaTime / lerperTime;
            yield return new WaitForEndOfFrame();
            transform.localScale = Vector3.Lerp(startingScale, targetScale, lerper);

        }
        lerper = 0;
        while (lerper <= 1)
        {
            lerper += Time.deltaTime / lerperTime;
            yield return new WaitForEndOfFrame();
            transform.localScale = Vector3.Lerp(targetScale, startingScale, lerper);
        }
    }
    IEnumerator SpawnAnimation()
    {
        isSpawning = true; 
        Vector3 current = transform.localScale;
        Vector3 target = Vector3.zero;
        float lerper = 0;
        float time = 0.3f;
        transform.localScale = target;
        // A random 0 to 0.7 s delay staggers the scale-in of circles spawned together.
        yield return new WaitForSeconds(Random.Range(0f, 0.7f));
        while(lerper < 1)
        { 
            yield return new WaitForEndOfFrame();
            lerper += Time.deltaTime / time;
            transform.localScale = Vector3.Lerp(target, current, lerper);
        }
        // Sets the exact scale because lerper can overshoot 1 on the last frame.
        transform.localScale = current;
        isSpawning = false;
    }
    IEnumerator HitColorAnimation()
    {
        valueText.color = hitTextColor;
        yield return new WaitForSeconds(0.03f);
        valueText.color = normalTextColor;
    }

    public void Die()
    {

        CirclesManager.instance.RemoveCircle(this);
        Instantiate(DestructionEffect, transform.position, Quaternion.identity);
    }

    private void Update()
    {
        if (!tutorialCircle)
        { 
            valueText.text = value.numberString;
            UpdateSpriteColor();
        }
        else
        {
            valueText.offsetZ = -1f;
            sprite.sortingOrder = 1;
            valueText.text = "Tap me";
            sprite.color = tutorialColor;
        }

        if (value.value != baseValue || value.valueType != 0 || LevelManager.instance.level > 1)
            tutorialCircle = false;
    }

    IEnumerator CheckTutorialCircle()
    {
        yield return new WaitForSeconds(0.6f);
        // Only a circle still at its base value can claim the role, and the shared flag makes
        // later circles skip it.
        if(value.value == baseValue && value.valueType == 0 && ! LevelManager.instance.tutorialHitCircleSet)
        {
            LevelManager.instance.tutorialHitCircleSet = true;
            tutorialCircle = true; 
        }
    }
}
