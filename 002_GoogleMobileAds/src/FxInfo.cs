/*
 * Pairs an FxType with the prefab FxManager.Create clones for it.
 */
using UnityEngine;

[System.Serializable]
public class FxInfo
{
    public FxType type;
    public GameObject prefab;
}
