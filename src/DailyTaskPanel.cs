/*
 * Drives a slide-in daily task panel: it fills each task row from the daily mission config and
 * saved progress, lets the player claim finished tasks for zeni or diamonds, and offers two
 * ad-rewarded actions, doubling rewards and resetting the tasks. CheckDailyTask must run before
 * Open or Close, since it fetches the RectTransform they tween and wires the claim buttons once.
 * The claim, double and refresh handlers all write through DataManager and then call
 * LoadDailyTaskData again, so labels and button states follow the saved data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskPanel : MonoBehaviour
{
    private RectTransform _rectTrans;
    
    /// <summary>
    /// Rows match config records by index: row i shows records[i], so the records list must have at
    /// least as many entries as this array.
    /// </summary>
    public DailyTaskItem[] dailyTaskList;
    public Button BTN_DAILY_TASK_X2;
    public Button BTN_DAILY_TASK_REFRESH;
    
    /// <summary>
    /// Guards SettupDailyTaskList so descriptions and button listeners are set only on the first
    /// CheckDailyTask call.
    /// </summary>
    private bool isSetup = false;

    /// <summary>
    /// Anchored position values: the panel rests at hidePosX when closed and slides to showPosX
    /// over showTime seconds.
    /// </summary>
    private float posY = -255;
    private float hidePosX = 230;
    private float showPosX = -230;
    private float showTime = 0.3f;
    
    public bool CheckDailyTask()
    {
        // Every call snaps the panel back to its hidden position, even if it was left open.
        _rectTrans = GetComponent<RectTransform>();
        _rectTrans.anchoredPosition = new Vector2(hidePosX, posY);
        if (!isSetup)
        {
            SettupDailyTaskList();
            isSetup = true;
        }

        // Returns true when at least one task has reached its target but is still unclaimed.
        return LoadDailyTaskData();
    }

    /// <summary>
    /// Rebuilds each row's reward, progress and claim button from the saved data, then sets the two
    /// ad buttons.
    /// </summary>
    private bool LoadDailyTaskData()
    {
        bool hasUnclaimTask = false;
        bool double_reward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
        bool refresh_daily = SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward;
        int nClaimed = 0;
        
        int n = dailyTaskList.Length;
        for (int i = 0; i < n; i++)
        {
            ConfigDailyMissionRecord record = ConfigDataManager.configDailyMission.records[i];
            DailyTaskData dailyTaskData = SingletonMono<DataManager>.I.GetDailyMission(record.id);
            dailyTaskList[i].OBJ_ZENIE.SetActive(record.reward_type == CurrencyType.ZENIE);
            dailyTaskList[i].OBJ_DIAMOND.SetActive(record.reward_type == CurrencyType.DIAMOND);
            // Once the ad bonus is active the label shows the doubled amount: a reward of 50 reads
            // x100.
            dailyTaskList[i].LBL_REWARD.text = string.Format("x{0}", record.reward * (!double_reward ? 1 : 2));
            // Claimed rows show full progress and a disabled button whatever the stored count, and
            // each one adds to nClaimed.
            if (dailyTaskData.isClaimed)
            {
                dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", record.target, record.target);
                dailyTaskList[i].LBL_CLAIM.text = string.Format("签到完成");
                dailyTaskList[i].BTN_CLAIM.interactable = false;
                nClaimed ++;
            }
            else
            {
                // Progress past the target is clamped in the label: number 7 with target 5 shows
                // 5/5 and enables the button.
                if (dailyTaskData.number >= record.target)
                {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", record.target, record.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = true;
                    hasUnclaimTask = true;
                }
                else
                {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("进度: {0}/{1}", dailyTaskData.number, record.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = false;
                }
                dailyTaskList[i].LBL_CLAIM.text = string.Format("签到");
            }
        }

        // Doubling can be bought once; after that the button is disabled and drawn with the
        // grayscale material.
        BTN_DAILY_TASK_X2.interactable = !double_reward;
        BTN_DAILY_TASK_X2.image.material = BTN_DAILY_TASK_X2.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

        // Refresh is offered only when every row is claimed (nClaimed equals the row count) and
        // the refresh has not been used yet.
        BTN_DAILY_TASK_REFRESH.interactable = !refresh_daily && (nClaimed == n);
        BTN_DAILY_TASK_REFRESH.image.material = BTN_DAILY_TASK_REFRESH.interactable ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

        return hasUnclaimTask;
    }

    private void SettupDailyTaskList()
    {
        int n = dailyTaskList.Length;
        for (int i = 0; i < n; i++)
        {
            // Copy of the loop counter so each lambda captures its own row index instead of the
            // shared i.
            int index = i;
            ConfigDailyMissionRecord record = ConfigDataManager.configDailyMission.records[i];
            dailyTaskList[i].LBL_TASK_DESCRIPTION.text = record.desciption;
            // Clearing listeners added by code keeps one click from calling OnClaim more than once
            // if setup runs again.
            dailyTaskList[i].BTN_CLAIM.onClick.RemoveAllListeners();
            dailyTaskList[i].BTN_CLAIM.onClick.AddListener(() =>
            {
                this.OnClaim(index);
            });
        }
    }

    private void OnClaim(int taskIndex)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // State is read again from DataManager instead of trusting the button, so a claimed or
        // unfinished task gives nothing.
        ConfigDailyMissionRecord record = ConfigDataManager.configDailyMission.records[taskIndex];
        DailyTaskData dailyTaskData = SingletonMono<DataManager>.I.GetDailyMission(record.id);
        if (dailyTaskData.isClaimed)
        {
            return;
        }
        else if (dailyTaskData.number >= record.target)
        {
            // The double flag is read at claim time, so rewards claimed before the ad was watched
            // stay at their single amount.
            bool double_reward = SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward;
            if (record.reward_type == CurrencyType.ZENIE)
            {
                SingletonMono<DataManager>.I.AddZeni(record.reward * (!double_reward ? 1 : 2));
            }
            else if (record.reward_type == CurrencyType.DIAMOND)
            {
                SingletonMono<DataManager>.I.AddDiamond(record.reward * (!double_reward ? 1 : 2));
            }
            
            // Marked claimed after the currency is added, so a second click returns early at the
            // isClaimed check.
            SingletonMono<DataManager>.I.ClaimedDailyMission(record.id);
            
            SingletonMono<DataManager>.I.UpdateDailyMission(5, 1);
        }
        else
        {
            return;
        }

        // Reached only after a successful claim; the redraw disables this row's button and may
        // unlock the refresh button.
        LoadDailyTaskData();
    }

    public void Open()
    {
        _rectTrans.DOAnchorPosX(showPosX, showTime);
    }
    
    public void Close()
    {
        _rectTrans.DOAnchorPosX(hidePosX, showTime);
    }

    /// <summary>
    /// Refuses with a message once the saved ad view count reaches GameConfig.MAX_VIEW_ADS_REWARD;
    /// otherwise plays a rewarded video.
    /// </summary>
    public void DoubleReward()
    {
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= GameConfig.MAX_VIEW_ADS_REWARD)
        {
            MessageDialogParams _message = new MessageDialogParams();
            _message.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, _message);
            return;
        }
        var show =  SingletonMono<AdsManager>.I.ShowVideo((status) =>
        {
            // Only a video that ended with no error sets the flag, counts the view and saves; the
            // redraw then shows doubled amounts and disables the button.
            if (status == AdsManager.AdsVideoEndError.None)
            {
                Singleton<GameDataManager>.I.WatchAds("DOUBLE_DAILY_REWARD");
                SingletonMono<DataManager>.I.saveData.doubleDailyTaskReward = true;
                SingletonMono<DataManager>.I.ViewRewaredAds();
                SingletonMono<DataManager>.I.SaveGameData();
                LoadDailyTaskData();
            }
        });
 
        // A false result means no video started; the player gets the same message as at the view
        // limit.
        if (!show)
        {
            MessageDialogParams _message = new MessageDialogParams();
            _message.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, _message);
        }
    }

    /// <summary>
    /// Same ad flow as DoubleReward, but on success it sets the refresh flag and calls
    /// ResetDailyTask(false) before saving and redrawing.
    /// </summary>
    public void RefreshTask()
    {
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= GameConfig.MAX_VIEW_ADS_REWARD)
        {
            MessageDialogParams _message = new MessageDialogParams();
            _message.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, _message);
            return;
        }
        var show = SingletonMono<AdsManager>.I.ShowVideo((status) =>
        {
            if (status == AdsManager.AdsVideoEndError.None)
            {
                Singleton<GameDataManager>.I.WatchAds("REFRESH_DAILY_REWARD");
                // The flag is set before the redraw, so the refresh button is disabled after its
                // one use.
                SingletonMono<DataManager>.I.saveData.refreshDailyTaskReward = true;
                SingletonMono<DataManager>.I.ResetDailyTask(false);
                SingletonMono<DataManager>.I.ViewRewaredAds();
                SingletonMono<DataManager>.I.SaveGameData();
                LoadDailyTaskData();
            }
        });
 
        if (!show)
        {
            MessageDialogParams _message = new MessageDialogParams();
            _message.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, _message);
        }
    }
}
