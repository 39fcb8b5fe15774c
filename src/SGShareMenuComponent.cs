/*
 * Holds the share channel groups, channel buttons and exit button for SGShareMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareMenuComponent : MonoBehaviour
{
    public GameObject[] ShareGroups;
    public Button[] ButtonShares;
    public Button ButtonExit;
}
