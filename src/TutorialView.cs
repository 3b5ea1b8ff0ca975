/*
 * Shows a tutorial as a sequence of step objects, with exactly one active at a time, and next and
 * previous buttons that wrap around at the ends. currentStep is the only state, and Setup does not
 * reset it, so reopening the view shows the step last reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class TutorialView : View
{
    /// <summary>
    /// Step panels in display order; ShowStep activates the one at currentStep and hides the rest.
    /// </summary>
    public GameObject[] tutorialStep;

    private int currentStep = 0;

    #region VIEW
    public override void Setup(ViewParams viewParams)
    {
        ShowStep();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }
    #endregion

    #region METHOD
    #endregion

    #region BTN EVENT
    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentStep++;
        // Example: with 4 steps, Next from step 3 wraps to step 0.
        if (currentStep >= tutorialStep.Length)
        {
            currentStep = 0;
        }
        ShowStep();
    }

    public void OnPre()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentStep--;
        // Previous from step 0 wraps to the last step.
        if (currentStep < 0)
        {
            currentStep = tutorialStep.Length - 1;
        }
        ShowStep();
    }

    private void ShowStep()
    {
        for (int i = 0, iCount = tutorialStep.Length; i < iCount; i++)
        {
            tutorialStep[i].SetActive(i == currentStep);
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
    #endregion
}
