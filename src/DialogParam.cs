using System;
using UnityEngine;

/// <summary>
/// DialogParams;
/// chứa các data cần thiết cho dialog cũng như callback function
/// NOTE: để tránh đặt tên trùng lặp, tên các Param Dialog nên tương ứng với Dialog để dễ sử dụng
/// </summary>
public class DialogParams
{

}

public class MessageDialogParams : DialogParams
{
    public string msg;
}

public class MessageWithOptionDialogParams : DialogParams
{
    public string msg;
    public Action OnOptionButton;
    public Action OnBackButton;
    public string option;
    public string defaultOption;
    public bool isWatchAds;
}

public class BuyZeniDialogParams : DialogParams
{
    public int zeni;
}

public class BuyDiamondDialogParams : DialogParams
{
    public int diamond;
}

public class BuyStarterPackDialogParams : DialogParams
{
    public int zeni;
    public int diamond;
    public string fighter;
}

public class YesNoDialogParams : DialogParams
{
    public string msg;
    public Action OnYesOption;
    public Action OnNoOption;
}
