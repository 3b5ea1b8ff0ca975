/*
 * Reports one hit per enable: each frame it box-casts this object's BoxCollider2D size and
 * rotation against opMask, and on the first overlap passes the hit point to the parent
 * BaseCharacter. Disabling and re-enabling the object rearms it.
 */
using UnityEngine;

public class CheckAtkCollider : MonoBehaviour
{
    public LayerMask opMask = 0;

    BaseCharacter parent;
    BoxCollider2D collider;
    Transform _trans;

    bool isChecked = false;

    void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();
        collider = GetComponent<BoxCollider2D>();
        _trans = transform;
    }

    void OnEnable()
    {
        isChecked = false;
    }

    void Update()
    {
        CheckHit();
    }

    void CheckHit()
    {
        if (!isChecked)
        {
            // A zero direction and zero distance make the cast a pure overlap test at the current
            // pose.
            RaycastHit2D raycastHit2D = Physics2D.BoxCast(_trans.position, collider.size, _trans.eulerAngles.z, Vector2.zero, 0, opMask);

            if (raycastHit2D && raycastHit2D.collider != null)
            {
                parent.hitOpponent(raycastHit2D.point);
                isChecked = true;
            }
        }

    }
}
