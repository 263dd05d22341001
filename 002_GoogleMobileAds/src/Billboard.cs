using UnityEngine;

public class Billboard : MonoBehaviour
{
	public GameObject LookAt;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// LookAt must be assigned, or this throws every frame.
		this.transform.LookAt(LookAt.transform.position, Vector3.up);
	}
}
