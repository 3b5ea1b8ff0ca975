/*
 * A character selection tile: it shows an avatar, grays out locked ones, hides the avatar for
 * unknown ones and swaps its background sprite for the selected state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{
    public Sprite SPR_ACTIVE;
    public Sprite SPR_NORMAL;
    public Sprite SPR_UNKNOW;
    public Button BTN_CHOOSE;
    public Image IMG_BG;
    public Image IMG_AVATAR;

    /// <summary>
    /// Loads the avatar by name from Resources; locked characters get the shared grayscale material
    /// on both avatar and background, and unlocked ones clear it.
    /// </summary>
    public void ShowData(string image, bool isUnlocked)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
        IMG_AVATAR.preserveAspect = true;
        IMG_AVATAR.gameObject.SetActive(true);
        if(isUnlocked)
        {
            IMG_AVATAR.material = null;
            IMG_BG.material = null;
        }
        else
        {
            IMG_AVATAR.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
            IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        }
    }

    /// <summary>
    /// Hides the avatar and shows the unknown background; a later ShowData shows the avatar again,
    /// but the background stays until SetChoosed replaces it.
    /// </summary>
    public void ShowLock()
    {
        IMG_AVATAR.gameObject.SetActive(false);
        IMG_BG.sprite = SPR_UNKNOW;
    }

    public void SetChoosed(bool isChoosed)
    {
        if(isChoosed)
        {
            IMG_BG.sprite = SPR_ACTIVE;
        }
        else
        {
            IMG_BG.sprite = SPR_NORMAL;
        }
        
    }
}
