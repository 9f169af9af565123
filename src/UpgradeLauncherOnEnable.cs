/*
 * Refreshes the upgrade buttons on the shared UpgradeManager whenever this object is enabled.
 */
using UnityEngine;

public class UpgradeLauncherOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        GameManager.instance.GetComponent<UpgradeManager>().CheckUpgradesButtons();
    }
}
