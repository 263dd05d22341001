using UnityEngine;

/// <summary>
/// Holds a camera reference only.
/// </summary>
public class StoreStudioPrefab : MonoBehaviour
{
	public Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
