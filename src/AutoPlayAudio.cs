/*
 * On spawn, plays the clip unless the game is muted, then despawns after the longer of the clip's
 * length and lifeTime.
 */
using UnityEngine;
using PathologicalGames;

public class AutoPlayAudio : MonoBehaviour {
	public AudioSource source;
	public float lifeTime;

	void OnSpawned(SpawnPool pool){
        if (!SingletonMono<InGameManager>.I.isMute)
        {
		    source.Play ();
        }
        if (lifeTime < source.clip.length) {
			pool.Despawn (transform, source.clip.length);
		}
		else {
			pool.Despawn (transform, lifeTime);
		}
	}
}
