/*
 * Holds the cancel and share buttons wired up by SGShareMessageBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGShareMessageBoxComponent : MonoBehaviour
{
    public Button ButtonCancel;
    public Button ButtonShare;
}
