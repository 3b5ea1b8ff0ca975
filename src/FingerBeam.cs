/*
 * A beam built from start, middle and end sprites lengthens every frame. The end sprite moves
 * outward, the middle sprite is stretched with its texture tiled to fill the gap, and the box
 * collider is resized to the full length. StartSkill has to run before Update, because it caches
 * the sprite widths and collider used there.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class FingerBeam : BaseSkill
{
	public float height;
	public Transform startPoint;
	public Transform midPoint;
	public Transform endPoint;
	public float moveSpeed = 1;
	float moveDirection = 1;
	float midSprWidth;
	float startSprWidth;
	float endSprWidth;
	Material currentMaterial;
	float currentDistance = 0;
	BoxCollider2D boxCollider2D;
	SpawnPool spawnPool;
	List<int> hitedId;
	public override void StartSkill (BaseCharacter _owner)
	{
		base.StartSkill (_owner);
		// The first use caches the components, and a reused pooled instance only clears its hit
		// list.
		if(hitedId==null)
		{
			hitedId = new List<int>();
			currentMaterial = midPoint.GetComponent<SpriteRenderer>().material;
			startSprWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			midSprWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			endSprWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			boxCollider2D = GetComponent<BoxCollider2D>();
		}
		else
		{
			hitedId.Clear();
		}
		ResetSkill();
	}

	void ResetSkill ()
	{
		// A negative x scale means the beam is mirrored, so it extends the other way.
		moveDirection = transform.localScale.x > 0 ? 1 : -1;
		currentDistance = startSprWidth+midSprWidth+endSprWidth;
		Vector3 shootDirection = startPoint.right*moveDirection;
		endPoint.position = startPoint.position+shootDirection*currentDistance;
		Vector2 size = boxCollider2D.size;
		size.x = currentDistance;
		boxCollider2D.size = size;
		size.y = 0;
		size.x /= 2;
		// The x offset is half the width, so the box starts at the origin and spans exactly
		// currentDistance.
		boxCollider2D.offset = size;
		Vector3 midScale = midPoint.localScale;
		midScale.x = 1;
		midPoint.localScale = midScale;
	}

	void OnSpawned (SpawnPool pool)
	{
		this.spawnPool = pool;
	}
	void Update ()
	{
		Move();
		CheckHit();
	}
	void Move ()
	{
		Vector3 shootDirection = startPoint.right*moveDirection;
		currentDistance+=moveSpeed*Time.deltaTime;
		endPoint.position = startPoint.position+shootDirection*currentDistance;
		Vector2 size = boxCollider2D.size;
		size.x = currentDistance;
		boxCollider2D.size = size;
		size.y = 0;
		size.x /= 2;
		boxCollider2D.offset = size;
		
		Vector3 midScale = midPoint.localScale;
		// Widths of 10, 20 and 10 at a distance of 60 give (60-10-10)/20 = 2, and the texture
		// repeats twice.
		midScale.x = (currentDistance-startSprWidth-endSprWidth)/midSprWidth;
		midPoint.localScale = midScale;
		currentMaterial.mainTextureScale = new Vector2(midScale.x,1);
	}
	void CheckHit()
	{
	}
	void OnDrawGizmos ()
	{
	}
}
