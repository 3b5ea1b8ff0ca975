/*
 * Drives a fading ghost trail: RunGhostFx starts it with a tint, StopGhostFx stops spawning and
 * recoloring, and Update recolors each tracked ghost so lower-index entries are more transparent.
 * Ghosts come from the shared "InGameEffect" pool, and FadeTrailPart despawns each one after
 * destroyFrame frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class GhostEffect : MonoBehaviour
{
    public Transform ghostPrefabs;

    SpawnPool effectPool;
    public SpriteRenderer spriteRenderer;
    Color color = new Color (255, 255, 255, 100);
    bool isActive;
    Transform m_Trans;
    float alpha;
    List <SpriteRenderer> ghostList = new List <SpriteRenderer>();
    int destroyFrame = 15;
    private int frameSpawm = 0;

    void Start ()
    {
        m_Trans = transform;
        effectPool = PoolManager.Pools["InGameEffect"];
        alpha = color.a;
    }

    public void SetSprSortingOrder (int order)
    {
    }

    public void RunGhostFx (Color _color)
    {
        isActive = true;
        color = _color;
        alpha = color.a;
    }

    public void StopGhostFx ()
    {
        isActive = false;
    }

    void Update ()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        if (isActive)
        {
            // The counter runs 2, 1, 0, so SpawnTrailPart is called on every third frame.
            if (frameSpawm <= 0)
            {
                SpawnTrailPart ();
                frameSpawm = 2;
            }
            else
            {
                frameSpawm--;
            }

            float alpha = this.alpha;
            // Alpha steps down evenly from the last entry to the first: an alpha of 1 with 4
            // ghosts gives 0.75, 0.5, 0.25 and 0.
            float step = this.alpha / ghostList.Count;
            for (int i = ghostList.Count - 1; i >= 0; i--)
            {
                alpha -= step;
                color.a = alpha;
                ghostList [i].color = color;
            }
        }
    }

    void SpawnTrailPart ()
    {
    }

    IEnumerator FadeTrailPart (SpriteRenderer trailPartRenderer)
    {
        // Uses a local copy so that each trail part counts its own frames before it is removed and
        // despawned.
        int destroyFrame = this.destroyFrame;
        while (destroyFrame > 0)
        {
            destroyFrame--;
            yield return null;
        }

        ghostList.Remove (trailPartRenderer);
        effectPool.Despawn (trailPartRenderer.transform);
    }
}
