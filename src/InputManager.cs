/*
 * Polls ControlFreak2's CF2Input each time UpdateInput runs and stores the results in public
 * fields, so player states read one snapshot of movement direction and button presses.
 */
using UnityEngine;
using ControlFreak2;

/// <summary>
/// Quản lý input game phù hợp cho PC và IOS
/// </summary>
public class InputManager
{
    #region Field
    [HideInInspector]
    public float moveX;
    [HideInInspector]
    public float moveY;
    [HideInInspector]
    public bool attack;
    [HideInInspector]
    public bool charge;
    [HideInInspector]
    public bool blockPress;
    [HideInInspector]
    public bool blockHold;
    [HideInInspector]
    public bool ki;
    [HideInInspector]
    public bool teleport;
    [HideInInspector]
    public bool screenTab;

    #endregion Field

    #region Constructor

    public InputManager()
    {

    }

    #endregion Constructor

    #region Method

    public void UpdateInput()
    {
        moveX = CF2Input.GetAxis("Horizontal");
        moveY = CF2Input.GetAxis("Vertical");
        // Normalizing keeps only direction: a half push (0.5, 0) becomes (1, 0) and a diagonal (1,
        // 1) becomes about (0.707, 0.707), while a zero vector stays zero.
        var dir = new Vector2(moveX, moveY);
        dir.Normalize();
        moveX = dir.x;
        moveY = dir.y;

        attack          = CF2Input.GetButtonDown("ATK");
        ki              = CF2Input.GetButtonDown("KI");
        teleport        = CF2Input.GetButtonDown("TELEPORT");

        // BLOCK is read twice: blockPress is true only on the frame the button goes down, and
        // blockHold on every frame it stays held.
        blockPress      = CF2Input.GetButtonDown("BLOCK");
        blockHold       = CF2Input.GetButton("BLOCK");

        charge          = CF2Input.GetButton("CHARGE");

        screenTab       = CF2Input.GetButtonDown("SCREEN_TAB");
    }
    #endregion Method

}
