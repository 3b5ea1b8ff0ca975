/*
 * One fighter entry in the shop list. SetUnlocked switches between the owned marker and the unlock
 * and store controls. SetPrice picks the currency icon, shows either the price label or the ad
 * counter, and sets the button sprite. fighterIndex is hidden from the Inspector and is not set in
 * this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Sprite NormalSprite;
    public Sprite AdsSprite;
    public Button BTN_UNLOCK;
    public Spine.Unity.SkeletonGraphic IMG_FIGHTER;
    public Text LBL_PRICE;
    public Image IMG_ZENIE;
    public Image IMG_DIAMOND;
    public GameObject OBJ_UNLOCKED;
    public GameObject OBJ_GOTOSTORE;
    public Text VIEWADS;
    [HideInInspector]
    public int fighterIndex;

    public void SetUnlocked(bool isUnlocked)
    {
        BTN_UNLOCK.gameObject.SetActive(!isUnlocked);
        OBJ_UNLOCKED.SetActive(isUnlocked);
        OBJ_GOTOSTORE.SetActive(!isUnlocked);
    }

    public void SetPrice(CurrencyType type, int amount,int currentAmong)
    {
        IMG_ZENIE.gameObject.SetActive(type == CurrencyType.ZENIE);
        IMG_DIAMOND.gameObject.SetActive(type == CurrencyType.DIAMOND);
        // Both ad types hide the zeni and diamond icons, move the price label to x 19 and hide it,
        // then show the ad text on the ads sprite.
        if (type == CurrencyType.ADS)
        {
            Vector3 tempVector3 = LBL_PRICE.transform.localPosition;
            tempVector3.x = 19;
            LBL_PRICE.transform.localPosition = tempVector3;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            VIEWADS.text = string.Format("View total {0} Ads\nto unlock", amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        }
        else if (type == CurrencyType.DIRECT_ADS)
        {
            Vector3 tempVector3 = LBL_PRICE.transform.localPosition;
            tempVector3.x = 19;
            LBL_PRICE.transform.localPosition = tempVector3;
            LBL_PRICE.gameObject.SetActive(false);
            VIEWADS.gameObject.SetActive(true);
            // Direct ads show progress; currentAmong 2 and amount 5 read as View 2/5.
            VIEWADS.text = string.Format("View {0}/{1} Ads\nto unlock", currentAmong, amount);
            BTN_UNLOCK.image.sprite = AdsSprite;
        }
        else
        {
            // Every other currency shows x followed by the amount (500 gives x500) on the normal
            // sprite.
            LBL_PRICE.gameObject.SetActive(true);
            VIEWADS.gameObject.SetActive(false);
            LBL_PRICE.text = string.Format("x{0}", amount);
            BTN_UNLOCK.image.sprite = NormalSprite;
        }
    }
}
