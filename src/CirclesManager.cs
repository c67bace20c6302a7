/*
 * Spawns hit circles at random points inside four boundary transforms, keeps them in one shared
 * list, and removes them on request. Start spawns either the first-play count or the per-round
 * count, chosen from LevelManager's current level, so LevelManager must be awake first. Every
 * spawn batch and every removal asks LevelManager to recompute its total circle value, which reads
 * this list. Spawn points are redrawn until none lies within a fixed distance of an existing
 * circle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CirclesManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach the single manager; a later instance would
    /// replace it.
    /// </summary>
    public static CirclesManager instance;

    public GameObject hitCirclePrefab;

    public Transform left_bound;
    public Transform right_bound;
    public Transform top_bound;
    public Transform bottom_bound;

    public int CirclesToSpawnEachRound = 12, CirclesToSpawnInFirstPlay = 2;
       
    /// <summary>
    /// Insets every bound; with left and right bounds at x = -3 and 3, x is drawn from -2.3 to 2.3.
    /// </summary>
    private float bound_spawnOffset = 0.7f;
    private float minSpawnDistanceFromOthers = 0.7f; 
    public List<HitCircle> circles = new List<HitCircle>();

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if (LevelManager.instance.level == 1)
            SpawnCircles(CirclesToSpawnInFirstPlay);
        else
            SpawnCircles(CirclesToSpawnEachRound);
    }

    public void RemoveCircle(HitCircle circle)
    {
        // The circle leaves the list before the recount, so removing the last one makes
        // OverrideTotalCircleValues return early.
        circles.Remove(circle);
        Destroy(circle.gameObject);
        LevelManager.instance.OverrideTotalCircleValues();
    }

    public void SpawnCircles(int number = 1)
    {
        for(int i = 0; i < number; i++)
        {
            GameObject go = Instantiate(hitCirclePrefab);
            go.transform.position = RandomInbound();
            circles.Add(go.GetComponent<HitCircle>());
        }
        LevelManager.instance.OverrideTotalCircleValues();
    }

    Vector3 RandomInbound()
    {
        float x = 0, y = 0; 
        Vector3 target = Vector3.zero;
        bool satisfied = false;

        // Keeps drawing candidates until one clears every listed circle; there is no attempt
        // limit.
        while (!satisfied)
        {
            x = Random.Range(left_bound.position.x + bound_spawnOffset, right_bound.position.x - bound_spawnOffset);
            y = Random.Range(bottom_bound.position.y + bound_spawnOffset, top_bound.position.y - bound_spawnOffset);
            target = new Vector3(x, y, 0);

            bool hasNeighbor = false; 
            foreach (HitCircle circle in circles)
            {
                float distance = Vector3.Distance(target, circle.transform.position);
                // The check uses <=, so a point exactly 0.7 away is still rejected.
                if (distance <= minSpawnDistanceFromOthers)
                {
                    // the target is too close to another circle so recalculate it
                    hasNeighbor = true;
                    break;
                }
            }

            if (!hasNeighbor)
            {
                // spawn point is far enough away from every other circle
                satisfied = true;
            }
        }

        return target;
    }
}
