// Fades in, loads the menu scene, then starts the replayed fight or shows the menu, and fades out.
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
    public CanvasGroup canv;

    public void ShowBackground(int sceneIndex)
    {
        gameObject.SetActive(true);
        // Loading starts only once the cover has fully faded in, so the scene switch happens
        // behind it.
        canv.DOFade(1, 0.3f).OnComplete(() =>
        {
            StartCoroutine(LoadScene(sceneIndex));
        });
    }

    IEnumerator LoadScene(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        yield return new WaitUntil(() => operation.isDone);

        // GameManager survives the scene load when it sits at the root, so the replay flag set
        // before loading is still readable here. It is cleared so the replay happens only once.
        if (SingletonMono<GameManager>.I.replay)
        {
            SingletonMono<GameManager>.I.replay = false;
            ViewManager.BackEmptyWithView(ViewIndex.PrepareFightView);
        }
        else
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        }

        // The cover fades out only after the view has been chosen, and the object is disabled when
        // the fade completes.
        canv.DOFade(0, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
