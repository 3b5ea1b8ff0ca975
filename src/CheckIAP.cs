/*
 * Hides its game object when any ';'-separated ID in IAPPackageIDs appears among the saved
 * purchases.
 */
using UnityEngine;

public class CheckIAP : MonoBehaviour
{
    public string IAPPackageIDs;
    void OnEnable()
    {
        var packages = IAPPackageIDs.Split(';');
        for (int i = 0; i < packages.Length; i++)
        {
            if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey(packages[i]))
            {
                enabled = false;
                gameObject.SetActive(false);
                break;
            }
        }

        // Disabling the component keeps OnEnable from running again when the object is
        // reactivated.
        enabled = false;

    }
}
