/*
 * Serializable pairing of a spawn Transform with a Condition array, editable in Unity's Inspector.
 */
using UnityEngine;

[System.Serializable]
public class LootSpwanPoint {
    
    public Condition[] conditions;
    public Transform position;


}
