/*
 * Drives an energy beam that grows from startPoint along its right axis, with the sign taken from
 * the object's x scale. Each frame it stretches the middle sprite and the BoxCollider2D to the
 * current length. The length grows at the owner's speed minus any push from an opposing beam. A
 * box cast over the beam then destroys ki blasts and settles a clash with an enemy beam. It lands
 * five spaced light hits on a hitbox, then a finishing hit that stops the skill. Outcomes go back
 * to the owner's current state through ReloadState with a SuperSkillReloadParam. StartSkill resets
 * all counters, so it must run on each use.
 */
using UnityEngine;

public class Kameha : BaseSkill {
    private Transform _mTrans;

    public float moveSpeed = 1;
    private float moveDirection = 1f;

    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    float currentSpeed = 0;
    float oppSpeed = 0f;
    float midSprWidth;
    float startSprWidth;
    float endSprWidth;

    SpriteRenderer renderer;
    Vector2 offset = new Vector2 (0, 0);
    Vector2 textureScale = new Vector2 (1, 1);

    private BoxCollider2D boxCollider2D;

    PathologicalGames.SpawnPool spawnPool;

    HitData hitNormal;
    HitData hitData;
    float currentDistance = 0;

    private void Start () {
        _mTrans = transform;
    }

    /// <summary>
    /// ULTIMATE_MOVE_1 is the repeated light hit and ULTIMATE_MOVE_0 is the finisher. Components
    /// are cached only on the first call, with a null boxCollider2D acting as the flag.
    /// </summary>
    public override void StartSkill (BaseCharacter _owner) {

        base.StartSkill (_owner);
        hitData = owner.GetHitData (HitDataIndexName.ULTIMATE_MOVE_0);
        hitNormal = owner.GetHitData (HitDataIndexName.ULTIMATE_MOVE_1);
        if (boxCollider2D == null) {
            renderer = midPoint.GetComponent<SpriteRenderer> ();
            startSprWidth = startPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x / 4f;
            midSprWidth = midPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x / 4f;
            endSprWidth = endPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x / 4f;
            boxCollider2D = this.GetComponent<BoxCollider2D> ();
        }
        currentSpeed = moveSpeed;
        oppSpeed = 0;
        lastHitTime = 0;
        hitCount = 0;
        isEndSkill = false;
        canHitOp = false;
        isCheckHitKiBeam = false;
        ResetSkill ();
    }

    /// <summary>
    /// Owner pushes add up. A push from the opponent replaces the previous one and is used for a
    /// single Move, so it must be sent every frame.
    /// </summary>
    public override void OwnerPushSpeed (float speed) {
        currentSpeed += speed;
    }

    public override void OppenentPushSpeed (float speed) {
        oppSpeed = speed;
    }

    private void ResetSkill () {

        // The direction sign comes from the x scale. For example, -2 gives -1.
        moveDirection = transform.localScale.x > 0 ? 1 : -1;

        //calculator current distance
        currentDistance = startSprWidth + endSprWidth;
        endPoint.position = startPoint.position + (startPoint.right * moveDirection * currentDistance);

        var size = boxCollider2D.size;
        size.x = currentDistance;
        boxCollider2D.size = size;

        //calculate collider pos
        size.y = 0;
        // The offset is half the length, so the box spans forward from the pivot. A length of 22
        // gives an offset of (11,0). Mirroring relies on the object's negative x scale.
        size.x = size.x / 2;
        boxCollider2D.offset = size;

        Vector3 newMidScale = midPoint.localScale;
        newMidScale.x = 1f;
        midPoint.localScale = newMidScale;
    }

    private void OnSpawned (PathologicalGames.SpawnPool pool) {
        spawnPool = pool;
    }
    bool isEndSkill = false;
    void Update () {
        if (isEndSkill)
            return;
        Move ();
        CheckHit ();
    }

    private void Move () {
        Vector3 direction = startPoint.right * moveDirection;

        // Growth per frame is the net speed times the frame time. For example, 300 minus 200 over
        // 0.02 s adds 2.
        currentDistance += (currentSpeed - oppSpeed) * Time.deltaTime;

        endPoint.position = startPoint.position + (direction * (currentDistance - 1));

        var size = boxCollider2D.size;
        size.x = currentDistance;
        boxCollider2D.size = size;

        //calculate collider pos
        size.y = 0;
        size.x = size.x / 2;
        boxCollider2D.offset = size;

        Vector3 newMidScale = midPoint.localScale;
        // The middle piece fills whatever the caps leave. For example, a distance of 100, caps
        // totalling 22 and a middle width of 13 give a scale of 6. The texture tiling matches, so
        // the texture repeats instead of stretching.
        newMidScale.x = (currentDistance - startSprWidth - endSprWidth) / midSprWidth;
        midPoint.localScale = newMidScale;

        textureScale.x = newMidScale.x;
        renderer.material.mainTextureScale = textureScale;
        offset.x = Time.time * -5;
        renderer.material.mainTextureOffset = offset;

        oppSpeed = 0f;
        // While the beam is pushed shorter than its caps, the owner's state is reloaded every
        // frame.
        if (currentDistance < startSprWidth + endSprWidth) {
            var param = new SuperSkillReloadParam (true, true, true);
            owner.currentState.ReloadState (param);
        }
    }

    private bool isCheckHitKiBeam = false;
    private bool canHitOp = false;
    const int cast = 1000;
    float lastHitTime = 0f;
    int hitCount = 0;

    private void CheckHit () {
        var centerPos = (startPoint.position + endPoint.position) / 2f;
        var dist = Vector3.Distance (startPoint.position, endPoint.position);
        var boxSize = new Vector2 (dist, height);
        // The cast covers the beam's current span and height, rotated with startPoint. A zero
        // distance makes it an overlap test.
        RaycastHit2D[] cols = Physics2D.BoxCastAll (centerPos, boxSize, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int length = cols.Length;
        if (length > 0) {
            for (int i = 0; i < length; ++i) {
                if (cols[i].transform.Equals (_mTrans))
                    continue;
                else {
                    if (cols[i].collider.CompareTag ("KI_BLAST")) {
                        cols[i].collider.GetComponent<BaseSkill> ().GetDestroy ();
                        continue;
                    }
                    else if (cols[i].collider.CompareTag ("KI_BEAM")) {
                        BaseSkill ki = cols[i].collider.GetComponent<BaseSkill> ();
                        if (ki != null) {
                            // The clash is decided only at the first beam contact, and only if
                            // both beams can reach a hitbox. After that, pushing happens only if
                            // the clash started, and break skips the rest of this frame's
                            // colliders.
                            if (isCheckHitKiBeam) {
                                if (canHitOp) {
                                    ki.OppenentPushSpeed (currentSpeed);
                                    break;
                                }
                            }
                            else {
                                isCheckHitKiBeam = true;
                                if (ki.CanHitOppenent () && CanHitOppenent ()) {
                                    canHitOp = true;
                                    ki.OppenentPushSpeed (currentSpeed);
                                    var param = new SuperSkillReloadParam (false, true, false);
                                    owner.currentState.ReloadState (param);

                                    break;
                                }
                            }
                        }
                    }

                    HitboxArea hit = cols[i].collider.GetComponent<HitboxArea> ();

                    if (hit != null) {
                        // Light hits need more than 0.15 s between them. After the fifth, the next
                        // overlap lands the finisher once, with no time gate, and sets isEndSkill,
                        // so Update stops.
                        if (hitCount < 5) {
                            if (Time.time - lastHitTime > .15f) {
                                hitCount++;
                                lastHitTime = Time.time;
                                hit.parent.OnGetHit (hitNormal, cols[i].point);
                                var hitFx = owner.effectSpam.SpawnPrefab (hitNormal.hitFx);
                                hitFx.position = cols[i].point;
                            }
                        }
                        else {
                            isEndSkill = true;
                            hit.parent.OnGetHit (hitData, cols[i].point);
                            var hitFx = owner.effectSpam.SpawnPrefab (hitData.hitFx);
                            hitFx.position = cols[i].point;
                            var param = new SuperSkillReloadParam (true, false, false);
                            owner.currentState.ReloadState (param);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The box is twice cast long and centred cast units ahead, so it covers 0 to 2000 along the
    /// beam. It ignores beams and blasts and reports whether any HitboxArea lies in that range.
    /// </summary>
    public override bool CanHitOppenent () {
        Vector3 direction = startPoint.right * moveDirection;
        var startLine = startPoint.position;
        var endLine = startLine + (direction * cast);
        var boxSize = new Vector2 (cast * 2f, height);
        RaycastHit2D[] cols = Physics2D.BoxCastAll (endLine, boxSize, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int length = cols.Length;
        if (length > 0) {
            for (int i = 0; i < length; ++i) {
                if (cols[i].transform.Equals (_mTrans))
                    continue;
                if (cols[i].collider.CompareTag ("KI_BLAST"))
                    continue;
                if (cols[i].collider.CompareTag ("KI_BEAM"))
                    continue;
                HitboxArea hit = cols[i].collider.GetComponent<HitboxArea> ();
                if (hit != null) {
                    return true;
                }
            }
        }
        return false;
    }
}
