/*
 * Keeps buff templates in a list and returns a clone of the entry at the given index; instance is
 * only set in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZRBuffController : MonoBehaviour 
{
    public static ZRBuffController instance;
    public List<ZRBuff> buffs = new List<ZRBuff>();

    void Start()
    {
        instance = this;
    }

    public static ZRBuff GetById(int id)
    {
        return instance.buffs[id].Clone();
    }
}
