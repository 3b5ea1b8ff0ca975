/*
 * Base for skill objects: StartSkill records the casting character and builds the raycast mask,
 * and the other virtual hooks do nothing here.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
	public LayerMask targetMask;
	protected BaseCharacter owner;
	public virtual void StartSkill(BaseCharacter owner_)
	{
		owner = owner_;
		// The own-layer bit (layer 8 gives 256) is then OR'd with the owner's opponent mask.
		targetMask =  1<<gameObject.layer;
		targetMask = targetMask | owner.opMask;
	}
	public virtual void OwnerPushSpeed(float speed)
	{
		
	}
	public virtual void OppenentPushSpeed(float speed)
	{
		
	}
	public virtual bool CanHitOppenent()
	{
		return false;
	}
	public virtual void GetDestroy()
	{
		
	}
}
