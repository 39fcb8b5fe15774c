// Missing game class rebuilt from its callers: the parent center's date wheel.
using System;
using UnityEngine;

public class WheelDatePicker : MonoBehaviour, IDatePicker
{
    public DateTime date { get; set; }
}
