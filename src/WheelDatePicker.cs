using System;
using UnityEngine;

/// <summary>
/// The parent center's date wheel.
/// </summary>
public class WheelDatePicker : MonoBehaviour, IDatePicker
{
    public DateTime date { get; set; }
}
