/*
 * Drives a fighter HUD: avatar sprite, a ki percentage and an HP bar whose trailing "delay" bar
 * lingers, then drains toward current HP each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour
{
    public Image IMG_AVATAR;
    public Image IMG_HP;
    public Image IMG_DELAYHP;
    public Text TXT_KI;

    const float DelayTime = 0.8f;
    float mDelayLeft;

    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>($"UI/MenuAvatar/{image}");
    }

    public void SetMaxHp(float maxHp)
    {
    }

    public void SetHp(float hp_)
    {
        // Runs before the new value is set, so it compares the old HP; on a fresh hit the delay
        // bar keeps its old level.
        if (IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || mDelayLeft < 0f)
            IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;

        // Restarting the timer holds the delay bar for 0.8 seconds after every change.
        mDelayLeft = DelayTime;
        IMG_HP.fillAmount = hp_;
    }

    public void SetKi(float ki_)
    {
        // The cast truncates, so 45.9 shows "45%".
        TXT_KI.text = $"{(int)ki_}%";
    }

    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite = spr;
    }

    private void Update()
    {
        mDelayLeft -= Time.deltaTime;
        // Once the timer expires, shrinks 0.001 per frame but never below HP; 0.8 to 0.5 takes 300
        // frames.
        if (mDelayLeft < 0f)
            IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount, IMG_DELAYHP.fillAmount - .001f);
    }
}
