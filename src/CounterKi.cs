/*
 * A projectile moves along its local right axis and raycasts each frame's step before moving. On a
 * hit it destroys another ki blast or strikes a hitbox's parent with counter-attack hit data, then
 * despawns itself. The hit effect is spawned on despawn.
 */
using UnityEngine;
using PathologicalGames;
public class CounterKi : BaseSkill
{

	Transform _mTrans;	
	public float moveSpeed = 500;
	public float lifeTime = 5;
	bool isCollider;
	HitData hitData;
	void Start () {
		_mTrans = transform;
	}
	public override void StartSkill (BaseCharacter owner_)
	{
		base.StartSkill (owner_);
		hitData = owner.GetHitData(HitDataIndexName.COUNTER_ATK);
	}
	void OnSpawned (SpawnPool pool)
	{
		isCollider = false;
		// The timed pool return makes a projectile that never hits still despawn after lifeTime
		// seconds.
		pool.Despawn (transform,lifeTime);
	}
	void OnDespawned (SpawnPool pool)
	{
		if(isCollider)
		{
			Transform hitFx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
			hitFx.position = _mTrans.position;
		}
	}
	public override void GetDestroy ()
	{
		owner.effectSpam.DespawnPrefab(this.transform);
	}
	void Update () {
		Vector3 move = _mTrans.right*moveSpeed*Time.deltaTime;
		CheckHit(move);
		_mTrans.position+= move;
	}
	void CheckHit(Vector2 move)
	{
		// The cast length equals this frame's step, so a collider is found before the position
		// jumps past it.
		RaycastHit2D hit = Physics2D.Raycast(_mTrans.position,_mTrans.right,move.magnitude,targetMask);
		if(hit)
		{
			// The flag is set before despawning so OnDespawned knows to spawn the hit effect.
			isCollider = true;
			if(hit.collider.CompareTag("KI_BLAST"))
			{
				hit.collider.GetComponent<BaseSkill>().GetDestroy();
				owner.effectSpam.DespawnPrefab(_mTrans);
			}
			else
			{
				HitboxArea area = hit.collider.GetComponent<HitboxArea>();
				if(area!=null)
				{
					area.parent.OnGetHit(hitData,this._mTrans.position);
				}
				owner.effectSpam.DespawnPrefab(_mTrans);
			}
		}
	}
}
