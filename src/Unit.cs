/*
 * Receives stun changes from UnitAttributes and logs them through Debugger.
 */
using System;
using UnityEngine;

[Serializable]
public class Unit : MonoBehaviour
{
    public void OnStun(bool active)
    {
        Debugger.instance.Log(gameObject, "Stun " + active);
    }
}
