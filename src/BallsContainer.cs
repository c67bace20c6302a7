/*
 * Exposes a scene-wide list of Ball components through a static instance set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallsContainer : MonoBehaviour
{
    public static BallsContainer instance;

    public List<Ball> balls = new List<Ball>();

    private void Awake()
    {
        instance = this;
    }


}
