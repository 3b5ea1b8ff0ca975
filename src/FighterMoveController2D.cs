/*
 * Moves a fighter inside the map bounds (MapInfo: left, right, ground, sky). move() takes this
 * frame's displacement, clamps it to the bounds and records the velocity and whether the move hit
 * a wall, the sky or landed on the ground. moveATK() is the attack lunge, which stops short of the
 * opponent instead of passing through. CalDashPosition picks where a teleport lands next to the
 * opponent.
 */
using UnityEngine;

public class FighterMoveController2D : MonoBehaviour
{
    public float dashDistance = 40f;
    public float atkStopDistance = 25f;

    [HideInInspector] public Vector2 velocity;
    [HideInInspector] public bool hitWall;
    [HideInInspector] public bool hitSky;

    private bool _landed;
    private MapInfo _map;
    private BaseCharacter _fighter;

    private MapInfo Map
    {
        get
        {
            if (_map == null)
                _map = (MapInfo)FindObjectOfType(typeof(MapInfo));
            return _map;
        }
    }

    public bool isGrounded
    {
        get { return transform.position.y <= Map.ground + 0.01f; }
    }

    // True once after a move() that landed: reading it consumes it, so a state that stays on the
    // ground without moving does not see the landing again.
    public bool becameGroundedThisFrame
    {
        get
        {
            bool landed = _landed;
            _landed = false;
            return landed;
        }
    }

    public void move(Vector2 delta)
    {
        Vector3 pos = transform.position;
        bool wasGrounded = isGrounded;
        Vector3 target = pos + (Vector3)delta;
        hitWall = target.x < Map.left || target.x > Map.right;
        hitSky = target.y > Map.sky;
        target.x = Mathf.Clamp(target.x, Map.left, Map.right);
        target.y = Mathf.Clamp(target.y, Map.ground, Map.sky);
        transform.position = target;
        _landed = !wasGrounded && isGrounded;
        if (Time.deltaTime > 0f)
            velocity = (Vector2)(target - pos) / Time.deltaTime;
    }

    public void moveATK(Vector2 delta)
    {
        if (_fighter == null)
            _fighter = GetComponent<BaseCharacter>();
        if (_fighter != null && _fighter._oppenent != null)
        {
            Vector2 toOp = _fighter._oppenent.transform.position - transform.position;
            if (Vector2.Dot(delta, toOp) > 0f && (toOp - delta).magnitude < atkStopDistance)
                delta = Vector2.zero;
        }
        move(delta);
    }

    // Offset from the opponent's position: behind them, or above them now and then or when the
    // far side is outside the map. The x or y sign tells the dash state which attack to play.
    public Vector2 CalDashPosition(Vector3 opPosition)
    {
        float side = transform.position.x <= opPosition.x ? 1f : -1f;
        Vector2 behind = new Vector2(side * dashDistance, 0f);
        Vector2 above = new Vector2(0f, dashDistance);
        bool behindFits = opPosition.x + behind.x >= Map.left && opPosition.x + behind.x <= Map.right;
        bool aboveFits = opPosition.y + above.y <= Map.sky;
        if (aboveFits && (!behindFits || Random.value < 0.3f))
            return above;
        return behindFits ? behind : -behind;
    }
}
