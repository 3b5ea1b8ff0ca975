/*
 * Shows a full-screen loading overlay that fades in over 0.3 seconds, then loads the battle scene
 * while printing its progress as a percentage. Before loading, it may show an interstitial ad, and
 * it waits until no interstitial is showing.
 */
using System.Collections;
using System.Collections.Generic;
using RalraLia;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class LoadBattle : MonoBehaviour
{
    public CanvasGroup canv;
    public Text progressTx;
    public Image LoadingImage;

    public void EnterBattle(System.Action _callback)
    {
        gameObject.SetActive(true);
        progressTx.text = "0%";
        LoadingImage.DOFade(1, 0.3f);
        canv.DOFade(1, 0.3f).OnComplete(() =>
        {
            StartCoroutine(StartLoadScene());
            // Runs after the coroutine's first step, so the ad decision has already been made by
            // the time the caller is notified.
            _callback();
        });
    }

    public void HideLoadBattle()
    {
        LoadingImage.DOFade(0, 0.3f);
        canv.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            progressTx.text = "0%";
        });
    }

    private void OnEnable()
    {
        progressTx.text = "0%";
    }

    IEnumerator StartLoadScene()
    {
        progressTx.text = "0%";

        if (!Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_RemoveAds))
        {
            // Range(0, 100) yields 0 to 99, so values below 50 give a one-in-two chance.
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                SingletonMono<AdsManager>.I.ShowInterstitial();
            }
        }

        yield return new WaitUntil(() =>
        {
            return !SingletonMono<AdsManager>.I.IsShowInterstitial();
        });

        var operation = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        int percent = 0;
        while (percent < 100f)
        {
            // Progress is truncated, so 0.456 shows as 45; the loop ends once it reaches 100.
            percent = (int)(operation.progress * 100f);
            progressTx.text = string.Format("{0}%", percent);
            yield return null;
        }
    }
}
