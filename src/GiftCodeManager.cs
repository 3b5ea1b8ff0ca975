/*
 * Redeems an eight-character gift code by fetching a JSON reward from a base address with the code
 * appended. It grants diamonds and fighters through DataManager and records the code so this
 * device will not accept it again. SaveGameManager persists the used-code list under the key
 * gift_code. SetData must run before SendGiftCode, which reads that list. Results come back as
 * eReturnCode, where None means the reward was granted and the success dialog shown.
 */
using RalraLia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GiftCodeManager : SingletonMono<GiftCodeManager>, ISaveData
{
    /// <summary>
    /// The base address is read from the GIFTCODE_URL environment variable when it is set, with a
    /// fixed fallback otherwise. The code is appended with no separator.
    /// </summary>
    static string sUrl = System.Environment.GetEnvironmentVariable("GIFTCODE_URL") ?? "https://pastebin.com/raw/";

    public enum eReturnCode
    {
        None = -1,
        Invalid_GiftCode,
        NoInternetConnection,
        InternalError,
        UsedGiftCode,
        WrongUDID,
        NUM,
    }

    [System.Serializable]
    public class GiftCodeReward
    {
        public string UDID;
        public int Diamond;
        public List<string> Fighter;
    }

    private SaveData mSaveData;

    [System.Serializable]
    public class SaveData
    {
        public List<string> UsedGiftCode = new List<string>();
    };

    public string GetShortUDID()
    {
        // Returns the first six characters of the device identifier, which is the form that a
        // reward's UDID is compared against.
        return SystemInfo.deviceUniqueIdentifier.Substring(0, 6);
    }

    public eReturnCode SendGiftCode(string giftcode)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return eReturnCode.NoInternetConnection;
        }

        // Only exactly eight characters pass, so seven or nine are rejected before any request is
        // sent.
        if (string.IsNullOrEmpty(giftcode) || giftcode.Length != 8)
        {
            return eReturnCode.Invalid_GiftCode;
        }

        if (mSaveData.UsedGiftCode.Contains(giftcode))
        {
            return eReturnCode.UsedGiftCode;
        }

        using UnityWebRequest www = UnityWebRequest.Get(sUrl + giftcode);
        www.SendWebRequest();

        while (!www.isDone);

        // A transport failure counts as an internal error, while an HTTP error status below counts
        // as an invalid code.
        if (www.isNetworkError)
        {
            Debug.LogError(www.error);
            return eReturnCode.InternalError;
        }

        if (www.isHttpError)
        {
            return eReturnCode.Invalid_GiftCode;
        }
        var text = www.downloadHandler.text;

        Debug.LogError(text);
        GiftCodeReward reward = JsonUtility.FromJson<GiftCodeReward>(text);

        // Unparsable text may throw here rather than return null.
        if (reward == null)
        {
            return eReturnCode.Invalid_GiftCode;
        }

        // An empty UDID makes a reward valid on any device. Otherwise it must equal the
        // six-character short ID.
        if (string.IsNullOrEmpty(reward.UDID) || reward.UDID == GetShortUDID())
        {
            DataManager.I.AddDiamond(reward.Diamond);

            if (reward.Fighter != null)
            {
                for (int i = 0; i < reward.Fighter.Count; i++)
                {
                    // Fighters are unlocked at a price of 0 in the ADS currency.
                    DataManager.I.UnlockNewCharacter(CurrencyType.ADS, 0, reward.Fighter[i]);
                }
            }

            // The code is recorded and saved immediately so it stays used after a restart.
            mSaveData.UsedGiftCode.Add(giftcode);
            SaveGameManager.I.Save(true, true);
            var msgBoxParam = new MessageDialogParams();
            msgBoxParam.msg = string.Format("Receive gift success!! {0} Diamond", reward.Diamond);
            if (reward.Fighter != null && reward.Fighter.Count > 0)
            {
                msgBoxParam.msg += " and anwsome fighters!!";
            }
            DialogManager.Show(DialogIndex.MessageDialog, msgBoxParam);
        }
        else
        {
            return eReturnCode.WrongUDID;
        }

        return eReturnCode.None;
    }
    #region Save game
    public object GetData()
    {
        return mSaveData;
    }

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            mSaveData = new SaveData();
        }
        else
        {
            mSaveData = JsonUtility.FromJson<SaveData>(data);
        }
    }

    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("gift_code", this);
    }
    #endregion
}
