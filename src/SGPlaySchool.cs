/*
 * Adds nothing to IAPView, so all its behavior comes from the base class.
 */
using RENNOTIA;
using UnityEngine;

public class SGPlaySchool : IAPView {
    
}
