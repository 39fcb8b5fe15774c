/*
 * Holds the cancel, save and share buttons that SGSaveAndShareMessageBox wires up.
 */
using UnityEngine;
using UnityEngine.UI;

public class SGSaveAndShareMessageBoxComponent : MonoBehaviour
{
    public Button ButtonCancel;
    public Button ButtonSave;
    public Button ButtonShare;
}
