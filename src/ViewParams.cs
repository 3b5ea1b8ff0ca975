/// <summary>
/// Empty base class for parameters passed to View.Setup.
/// </summary>
public class ViewParams
{
    #region unity_inspector
    #endregion

    #region unity_callback
    #endregion unity_callback

    #region methods
    #endregion methods
}
