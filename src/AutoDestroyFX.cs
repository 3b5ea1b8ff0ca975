/*
 * Returns this pooled object to its spawn pool lifeTime seconds after it is spawned.
 */
using UnityEngine;

public class AutoDestroyFX : MonoBehaviour
{
    public float lifeTime = 1f;

    private void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        pool.Despawn (transform, lifeTime);
    }
}
