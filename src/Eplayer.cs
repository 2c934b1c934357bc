/*
 * Serializable snapshot of the player's position, scale, facing, stats, status flags and current
 * room id.
 */
using UnityEngine;
using System;

[Serializable]
public class Eplayer
{
    public Vector3 savePosition;
    public Vector3 saveScale;
    public bool isFlip;
    public int Hp;
    public int hungry;
    public int thirsty;
    public int ackNum;
    public bool IsInjuried;
    public bool IsFlashlight;
    public int roomid_now;
}
