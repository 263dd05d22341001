/*
 * An empty component: the Start and Update that Unity calls on it do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IngameStorePrefab : MonoBehaviour
{
    void Start()
    {
	    
    }

	void Update()
	{
		
	}
}
