/*
 * Maps a ratio to a weighted share: 0 up to ratioMin, full weight from ratioMax, and linear in
 * between. With the defaults, a ratio of 1.5 gives 0.125.
 */
using UnityEngine;
using System;

[Serializable]
public class ConditionValue
{
    [SerializeField] protected float weight = 0.25f;
    [SerializeField] protected float ratioMin = 1f;
    [SerializeField] protected float ratioMax = 2f;

    public float GetProportionalValue(float _ratio)
    {
        if (_ratio <= ratioMin)
            return 0f;
        if (_ratio >= ratioMax)
            return weight;
        return weight * (_ratio - ratioMin) / (ratioMax - ratioMin);
    }
}
