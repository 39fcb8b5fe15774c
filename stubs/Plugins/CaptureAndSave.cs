// Stand-in for the "Capture and Save" plug-in: moves a saved image into a CameraRoll folder under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class CaptureAndSaveEventListener
{
    public delegate void OnSuccess(string msg);
    public delegate void OnError(string error);

    public static event OnSuccess onSuccess;
    public static event OnError onError;

    internal static void RaiseSuccess(string msg)
    {
        if (onSuccess != null) onSuccess(msg);
    }

    internal static void RaiseError(string error)
    {
        if (onError != null) onError(error);
    }
}

public class CaptureAndSave : MonoBehaviour
{
    // Raises onSuccess with the image's new path, or onError when the file cannot be moved.
    public void MoveImageToCameraRoll(string path)
    {
        string dest;
        try
        {
            string folder = Path.Combine(Application.persistentDataPath, "CameraRoll");
            Directory.CreateDirectory(folder);
            dest = Path.Combine(folder, Path.GetFileName(path));
            File.Move(path, dest, true);
        }
        catch (Exception e)
        {
            CaptureAndSaveEventListener.RaiseError(e.Message);
            return;
        }
        CaptureAndSaveEventListener.RaiseSuccess(dest);
    }
}
