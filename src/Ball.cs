/*
 * Drives one bouncing ball whose damage and upgrade price scale with a per-ball level stored in
 * LevelManager.ballLevels at ballIndex. The ball stays hidden and unsimulated until that level
 * leaves zero. A coroutine then activates it, launches it and polls every frame for level changes.
 * Each change recomputes the ball's value and asks UpgradeMenu to recalculate its buttons. While
 * active, FixedUpdate keeps the speed within one unit of 6.5, relaunches the ball when it drifts
 * outside that range, and pulls it back when it strays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    //energy
    public Number value;
    public string name = "Null";
    public int baseValueType;
    public float baseValue = 1.0f;
    public float priceBaseValue; //0 cause for example heron starting level is 1, so is energy 1
    public int priceBaseValueType;
    public float damageIncreaseMultiplier = 1.25f;
    public float priceIncreaseMultiplier = 1.25f;
    public Rigidbody2D rigid;
    public int ballIndex;
    private float speed = 6.5f;
    private float minVelocity;
    private float maxVelocity;
    public SpriteRenderer spriteRenderer;
    private CircleCollider2D circleCollider;
    private bool active;
    private int savedLevel;
    /// <summary>
    /// The renderer and physics are switched off until activation, and the allowed velocity range
    /// becomes 5.5 to 7.5 from a speed of 6.5.
    /// </summary>
    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        minVelocity = speed - 1f;
        maxVelocity = speed + 1f;
        circleCollider = GetComponent<CircleCollider2D>();
        spriteRenderer.enabled = false;
        rigid.simulated = false;
        value = new Number(0,0);
        rigid.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    private Vector3 startingPosition;
    private void Start()
    {
        startingPosition = transform.position;
        StartCoroutine(ListenForActivation());
    }

    void Update()
    {
        // Only the exact pair of 0 with type 0 is bumped to 1, checked every frame, so the value
        // never reads as zero.
        if (value.value == 0 && value.valueType == 0)
        {
            value.value = 1;
        }
    }

    public void LoadBall(Vector3 pos, Vector2 power)
    {
        transform.position = pos;
        rigid.velocity = power;
    }
    //energy
    public void IncreaseLevel()
    {
        LevelManager.instance.ballLevels[ballIndex] ++;
    }

    /// <summary>
    /// savedLevel starts at 0, and the activation coroutine starts this one synchronously, so its
    /// first pass syncs the level before the code after StartCoroutine runs.
    /// </summary>
    IEnumerator CheckLevelIncrease()
    {
        while (true)
        {
            if (savedLevel != LevelManager.instance.ballLevels[ballIndex])
            {
                savedLevel = LevelManager.instance.ballLevels[ballIndex];
                AssignValues();
                UpgradeMenu.instance.CalculateAllButtonsProperties();
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public Number getNextLevelPriceNumber(int mod = 0)
    {
        Number num = new Number(0, 0);
        // Balls other than index 0 that are already bought quote the next level, e.g. savedLevel 3
        // with mod 0 prices level 4; ball 0 prices savedLevel plus mod.
        if(savedLevel >= 1 && ballIndex != 0)
        {
            mod++;
        }
        num.AssingValue(priceBaseValue, priceBaseValueType, savedLevel + mod, priceIncreaseMultiplier, 0);
        return num;
    }

    public Number getCurrentLevelDamageNumber(int mod = 0)
    {
        int startincreaseLevel = 0;
        // Index 0 uses a start argument of 2, matching AssignValues, so this previews the same
        // figure value would hold at savedLevel plus mod.
        if(ballIndex == 0)
        {
            startincreaseLevel = 2;
        }
        Number num = new Number(0, 0);
        num.AssingValue(baseValue, baseValueType, savedLevel + mod , damageIncreaseMultiplier, startincreaseLevel);
        return num;
    }
    private void FixedUpdate()
    {
        if (active)
        {
            //prevent ball from going slower or faster 
            if(rigid.velocity.magnitude < minVelocity || rigid.velocity.magnitude > maxVelocity)
            {
                Shot();
            }
            //prevent stuck of Y Axis
            if (transform.eulerAngles.y >= -10)
            {
                if (transform.eulerAngles.y <= 10)
                {
                    Debug.Log("prevent stuck of Y Axis on ball " + name);
                    Shot();
                }
            }
            //prevent ball from flying too far away
            if(Vector3.Distance(startingPosition,transform.position) > 20f)
            {
                transform.position = startingPosition;
            }
            //ball direction
            transform.rotation = Quaternion.LookRotation(rigid.velocity);

        }
    }

    IEnumerator ListenForActivation()
    {
        //if current level is unlocked
        while (LevelManager.instance.ballLevels[ballIndex] == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        active = true;
        StartCoroutine(CheckLevelIncrease());
        spriteRenderer.enabled = true;
        circleCollider.enabled = true;
        rigid.simulated = true;
        AssignValues();
        Shot();
    }
    //energy
    void AssignValues()
    {
        if(ballIndex == 0)
        {
            //energy
            value.AssingValue(baseValue, baseValueType, savedLevel, damageIncreaseMultiplier, 2);
        }else
        {
            //energy
            value.AssingValue(baseValue, baseValueType, savedLevel, damageIncreaseMultiplier, 0);
        }
         
        
    }

    void Shot()
    {
        rigid.velocity = UnityEngine.Random.insideUnitCircle.normalized * speed;
    }

}
