/*
 * Makes its Button buy inAppItemName through the PurchaseHandler on the object named IAP. Each
 * frame it hides the button once PlayerPrefs or PluginsInitialization show the item is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using _PreLoader;

[RequireComponent(typeof(Button))]
[AddComponentMenu("UHMobileNative/InApp/InApp Simplifier")]
public class UHIAPSimplifier : MonoBehaviour {

    public string inAppItemName = "RemoveAds";

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Debug.Log(" UHD Trying to purchase " + inAppItemName);
            GameObject.Find("IAP").GetComponent<PurchaseHandler>().Purchase(inAppItemName);
        });
    }

    // Update is called once per frame
    void Update()
    {
        if (!enabled) return;
        // A stored RemoveAds flag of 1 is copied into the static field that the checks below read.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
            PluginsInitialization.isRemoveAds = true;
        if (inAppItemName == "RemoveAds" && PluginsInitialization.isRemoveAds)
            gameObject.SetActive(false);
        if (inAppItemName == "UnlockVehicles" && PlayerPrefs.GetInt("UnlockVehicles") == 1)
            gameObject.SetActive(false);
        // UnlockAll hides only when vehicles are unlocked and ads are removed.
        if (inAppItemName == "UnlockAll" && PlayerPrefs.GetInt("UnlockVehicles") == 1 && PluginsInitialization.isRemoveAds)
            gameObject.SetActive(false);
    }
}
