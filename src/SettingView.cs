/*
 * Settings screen that shows three DataManager flags (sound, music, vibrate) as ON/OFF labels,
 * with a green or black tint on each label's parent Image. Pressing a button flips its flag. Setup
 * also rewrites the contact button and hides the gift-code entry when those children exist.
 * Credits and closing both go through the loading transition, which WalkedIn ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingView : View
{
    public Text LBL_SOUND;
    public Text LBL_MUSIC;
    public Text LBL_VIBRATE;

    public override void Setup(ViewParams viewParams)
    {
        Debug.Log("dev--SettingView--Setup:" +gameObject.name);
        if (SingletonMono<DataManager>.I.isSoundOn)
        {
            LBL_SOUND.text = "ON";
        }
        else
        {
            LBL_SOUND.text = "OFF";
        }

        if (SingletonMono<DataManager>.I.isMusicOn)
        {
            LBL_MUSIC.text = "ON";
        }
        else
        {
            LBL_MUSIC.text = "OFF";
        }

        if (SingletonMono<DataManager>.I.isVibrateOn)
        {
            LBL_VIBRATE.text = "ON";
        }
        else
        {
            LBL_VIBRATE.text = "OFF";
        }
        // The tint is taken from the label text just written, so the text must be set before this
        // line: green for ON, black otherwise.
        LBL_SOUND.transform.parent.GetComponent<Image>().color = (LBL_SOUND.text == "ON") ? new Color(17f /255.0f, 171f/255.0f, 42/255.0f) : Color.black;
        LBL_MUSIC.transform.parent.GetComponent<Image>().color = (LBL_MUSIC.text == "ON") ? new Color(17f / 255.0f, 171f / 255.0f, 42 / 255.0f) : Color.black;
        LBL_VIBRATE.transform.parent.GetComponent<Image>().color = (LBL_VIBRATE.text == "ON") ? new Color(17f / 255.0f, 171f / 255.0f, 42 / 255.0f) : Color.black;

        onHideAll();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();

    }

    public void OnSoundChange()
    {
        // Flips the stored flag, then updates the label and tint the same way Setup does. Here the
        // click plays after the flip, while the music and vibrate toggles play it before.
        SingletonMono<DataManager>.I.isSoundOn = !SingletonMono<DataManager>.I.isSoundOn;
        if (SingletonMono<DataManager>.I.isSoundOn)
        {
            LBL_SOUND.text = "ON";
        }
        else
        {
            LBL_SOUND.text = "OFF";
        }
        LBL_SOUND.transform.parent.GetComponent<Image>().color = (LBL_SOUND.text == "ON") ? new Color(17f / 255.0f, 171f / 255.0f, 42 / 255.0f) : Color.black;
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnMusicChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.isMusicOn = !SingletonMono<DataManager>.I.isMusicOn;
        if (SingletonMono<DataManager>.I.isMusicOn)
        {
            LBL_MUSIC.text = "ON";
        }
        else
        {
            LBL_MUSIC.text = "OFF";
        }

        LBL_MUSIC.transform.parent.GetComponent<Image>().color = (LBL_MUSIC.text == "ON") ? new Color(17f / 255.0f, 171f / 255.0f, 42 / 255.0f) : Color.black;
    }

    public void OnVibrateChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<DataManager>.I.isVibrateOn = !SingletonMono<DataManager>.I.isVibrateOn;
        if (SingletonMono<DataManager>.I.isVibrateOn)
        {
            LBL_VIBRATE.text = "ON";
        }
        else
        {
            LBL_VIBRATE.text = "OFF";
        }
        LBL_VIBRATE.transform.parent.GetComponent<Image>().color = (LBL_VIBRATE.text == "ON") ? new Color(17f / 255.0f, 171f / 255.0f, 42 / 255.0f) : Color.black;
    }

    public void OnCredit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(()=> {
            ViewManager.SwitchView(ViewIndex.CreditView);
        });
    }

    public void OnClose()
    {
        // Closing requests an interstitial ad through MenuView before the loading transition back
        // to the menu.
        MenuView.instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView); ;
        });

    }

    public void OnFB()
    {
    }
    public void OnGiftCode()
    {
        DialogManager.Show(DialogIndex.GiftCodeDialog);
    }
    public void OnControl()
    {
        DialogManager.Show(DialogIndex.HelpDialog);
    }
     /// <summary>
     /// Walks the hierarchy depth-first, logging each descendant's name together with its parent's.
     /// It only logs and changes no state.
     /// </summary>
     void OnShowChild(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            OnShowChild(parent.GetChild(i));
        }
    }
    /// <summary>
    /// Logs every Text returned by GetComponentsInChildren, which includes the object itself and
    /// skips inactive ones.
    /// </summary>
    void OnShowText(Transform parent)
    {
        Text[] texts = parent.transform.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            Debug.Log("字体父对象的名字是：" + texts[i].transform.parent.name + "字体的名字是：" + texts[i].transform.name + "字体是" + texts[i].text);
        }
    }
    /// <summary>
    /// Each edit is guarded by a Find on the parent path, so a prefab without these children is
    /// left untouched. Once FB_BUTTON is found, its Text and Image children are looked up without a
    /// further check.
    /// </summary>
    void onHideAll()
    {
        if (transform.Find("Content/FB_BUTTON"))
        {
            transform.Find("Content/FB_BUTTON/Text").GetComponent<Text>().text = "客服QQ：100000000";
            transform.Find("Content/FB_BUTTON/Text").GetComponent<Text>().resizeTextForBestFit = true;
            // The text is best-fitted inside a fixed 300 by 100 box.
            transform.Find("Content/FB_BUTTON/Text").GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 100f);
            // The icon child is both deactivated and scaled to zero.
            transform.Find("Content/FB_BUTTON/Image").gameObject.SetActive(false);
            transform.Find("Content/FB_BUTTON/Image").transform.localScale = Vector3.zero;
            if (transform.Find("Content/FB_BUTTON").GetComponent<Image>())
            {
                transform.Find("Content/FB_BUTTON").GetComponent<Image>().enabled = false;
            }
        }
        // The gift-code entry is hidden whenever it is present.
        if (transform.Find("Content/GIFTCODE"))
        {
            transform.Find("Content/GIFTCODE").gameObject.SetActive(false);
        }
    }

}
