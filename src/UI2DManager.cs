/*
 * Activates exactly one screen from UIList and deactivates the rest.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI2DManager : SingletonMono<UI2DManager>
{
    /// <summary>
    /// The enum value is used as the UIList index, so order must match the array.
    /// </summary>
    public enum UI2D
    {
        MENU,
        ARCADE,
        VERSUS,
        SHOP,
        SELECTMODE
    }
    
    public GameObject[] UIList;

    public void ShowUI(UI2D ui)
    { 
        int count = UIList.Length;
        int uiIndex = (int)ui;
        for (int i = 0; i < count; i++)
            UIList[i].SetActive(i == uiIndex);
    }
}
