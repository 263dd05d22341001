/*
 * Serializable dataset entry exposing an inspector-assigned target object and direction value as
 * read-only properties.
 */
using System;
using UnityEngine;

[Serializable]
public class UltrasonicDataset : MinigameDataset
{
  [SerializeField]
  protected GameObject __targetObject;
  public GameObject targetObject
  {
    get
    {
      return __targetObject;
    }
  }
  [SerializeField]
  protected float __direction;
  public float direction
  {
    get
    {
      return __direction;
    }
  }
}
