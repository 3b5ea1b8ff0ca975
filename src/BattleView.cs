/*
 * Empty View subclass; all behaviour comes from the View base defaults.
 */
using UnityEngine.UI;
using UnityEngine;

public class BattleView : View
{
    #region unity_inspector
    #endregion

    #region unity_callback
    #endregion unity_callback
}
