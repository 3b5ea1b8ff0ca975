/*
 * Ties attack hit detection to Spine animation events, and plays animations and sets skins on the
 * child skeleton. The handlers subscribed in Start use the references cached in Awake. A "Hit"
 * event turns the attack collider on, and any entry starting or completing turns it off.
 */
using RalraLia;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineAnimator : MonoBehaviour
{
  private SkeletonAnimation mSkeletonAnimation;
  private GameObject mAttackCollider;
  private BaseCharacter mCharacter;
  private void Awake()
  {
    this.mCharacter = this.GetComponent<BaseCharacter>();
    this.mSkeletonAnimation = this.GetComponentInChildren<SkeletonAnimation>();
    this.mAttackCollider = this.transform.FindDeepChild("ATK_COLLIDER").gameObject;
  }

  private void Start()
  {
    mSkeletonAnimation.state.Event += (entry, e) =>
    {
      // Only events named "Hit" count. The playing animation's name picks the hit data index, and
      // names with no case are logged as errors but still turn the collider on.
      if (e.Data.Name == "Hit")
      {
        switch (entry.animation.name)
        {
          case "Atk_Combo_0":
            mCharacter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_1);
            break;
          case "Atk_Combo_7":
            mCharacter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_2);
            break;
          case "Atk_Combo_2":
            mCharacter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_3);
            break;
          case "Atk_Combo_3":
            mCharacter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_4);
            break;
          case "Atk_Strong_1":
            mCharacter.SetHitDataIndex(HitDataIndexName.SUPER_ATK_1);
            break;
          case "Atk_Strong_Dash":
            mCharacter.SetHitDataIndex(HitDataIndexName.SUPER_ATK_PUSH);
            break;
          case "Atk_Combo_1":
          case "Atk_Combo_4":
          case "Atk_Combo_5":
            mCharacter.SetHitDataIndex(HitDataIndexName.DASH_ATK);
            break;
          case "Counter_prepare":
            mCharacter.SetHitDataIndex(HitDataIndexName.COUNTER_ATK);
            break;
          default:
            Debug.LogError(entry.animation.name);
            break;
        }
        mAttackCollider.SetActive(true);
      }
    };
    // Fires for every track entry, so interrupting an attack turns the collider off.
    mSkeletonAnimation.state.Start += delegate (TrackEntry entry)
    {
      mAttackCollider.SetActive(false);
    };

    mSkeletonAnimation.state.Complete += delegate (TrackEntry entry)
    {
      mAttackCollider.SetActive(false);
    };
  }
  public void Play(string _name)
  {
    // Asking for the animation already playing does nothing, so it does not restart from its first
    // frame.
    if (mSkeletonAnimation.AnimationName == _name)
    {
      return;
    }
    // Only "idle_3_1" loops.
    mSkeletonAnimation.state.SetAnimation(0, _name, _name == "idle_3_1");
  }

  public void ChangeSkin(string _name)
  {
    mSkeletonAnimation.skeleton.SetSkin(_name);
    // Resets slots to the setup pose, so attachments left over from the old skin give way to the
    // new skin's.
    mSkeletonAnimation.skeleton.SetSlotsToSetupPose();
  }
}
