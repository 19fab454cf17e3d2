/*
 * Rolls for a bonus drop when asked, using either independent chances or one weighted pick, and
 * spawns the chosen prefab from Resources at a point chosen by RandomIndex; an index of -1 means
 * no drop.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRBonusSystem : MonoBehaviour
{
    public ZRRandomType randomType;

    public List<ZRBonusSettings> bonuses = new List<ZRBonusSettings>();
    public List<Transform> points = new List<Transform>();

    float summ;

    void Start()
    {
        // With no points set, the drop appears at this object.
        if (points.Count == 0)
        {
            points.Add(transform);
        }
        // The weight total is computed once, so later probability edits do not change it.
        if (randomType == ZRRandomType.Weight)
        {
            for (int i = 0; i < bonuses.Count; i++)
            {
                summ += bonuses[i].probability;
            }
        }
    }

    public void CheckIt()
    {
        int index = -1;
        switch (randomType)
        {
            case ZRRandomType.Alternatelly:
                index = GetAlternatellyBonus();
                break;

            case ZRRandomType.Weight:
                index = GetWeightBonus();
                break;
        }
        Spawn(index);
    }

    int GetAlternatellyBonus()
    {
        // Each bonus gets its own roll in list order and the first success wins; with chances of
        // 0.5 and 0.5, the results are 0.5, 0.25, and no drop 0.25.
        for (int i = 0; i < bonuses.Count; i++)
        {
            float val = Random.Range(0f, 1f);
            if (val < bonuses[i].probability)
            {
                return i;
            }
        }
        return -1;
    }

    int GetWeightBonus()
    {
        float value = Random.Range(0f, summ);
        float sum = summ;
        for (int i = 0; i < bonuses.Count; i++)
        {
            // Subtracting each weight from the total picks by range; weights of 0.2, 0.3 and 0.5
            // with a roll of 0.6 leave 0.8 and then 0.5, so index 1 is returned.
            sum -= bonuses[i].probability;
            if (sum <= value)
            {
                return i;
            }
        }

        return -1;
    }

    void Spawn(int index)
    {
        if (index == -1) return;

        var point = points.RandomIndex();
        if (ZRGameController.instance.playerMode == ZRPlayerMode.Single)
        {
            Instantiate(Resources.Load("BonusesSingle/" + bonuses[index].name), point.position, point.rotation);
        }
        else
        {
            Instantiate(Resources.Load("BonusesSingle/" + bonuses[index].name), point.position, point.rotation);
        }
    }
}

[System.Serializable]
public class ZRBonusSettings
{
    public string name = "bonus1";
    [Range(0, 1)]
    public float probability = 0.5f;
}
