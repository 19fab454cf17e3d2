/*
 * Creates a child anchor named buffPoint and places it by the first id in buffIds: 0 puts it one
 * unit down, 1 two units up, and 2 one unit up.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZRBuffPoint : MonoBehaviour
{
    public List<int> buffIds = new List<int>();
    public Transform point;

    public void Init()
    {
        point = new GameObject().transform;
        point.parent = transform;

        // Init needs at least one id in buffIds; any later ids are ignored.
        switch (buffIds[0])
        {
            case 0:
                point.transform.localPosition = Vector3.down;
                break;
            case 1:
                point.transform.localPosition = Vector3.up * 2;
                break;
            case 2:
                point.transform.localPosition = Vector3.up;
                break;
        }
        point.name = "buffPoint";
    }
}
