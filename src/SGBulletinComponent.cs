/*
 * Holds the message Text and close button that SGNotice fills in and wires up.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using UnityEngine.UI;

public class SGBulletinComponent : MonoBehaviour
{
    public Text Message;

    public Button closeBtn;
}
