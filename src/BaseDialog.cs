/*
 * Base for dialogs: caches the "Content" rect on Awake and offers empty Setup, WalkIn and WalkOut
 * hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BaseDialog : CachedMonoBehaviour
{
    public DialogIndex                  dialogID;
    public List<Texture2D>              texturesUnloadWhenDestroy;

    protected RectTransform             contentRect;


    private void Awake()
    {
        // Needs a direct child named "Content" with a RectTransform; otherwise Find returns null
        // and this throws.
        contentRect             = transform_.Find("Content").GetComponent<RectTransform>();
    }

    public virtual void Setup(DialogParams dialogParams)
    {

    }

    public virtual void WalkIn()
    {

    }

    public virtual void WalkOut()
    {

    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        DialogManager.Hide();
    }
}
