/*
 * A component that only holds inspector-set data: an editor ID, an animal class, animal targets,
 * game objects and a camera target. It exposes each value through a read-only property. Start and
 * Update are empty, so the component does no work of its own.
 */
using UnityEngine;


//=============================================================================

public class CompabilitySet : MonoBehaviour
{
    //==========================================================================================================

    [SerializeField] protected string __editorID;

    [SerializeField] protected AnimalClass __AnimalClass;

    [SerializeField] protected AnimalTarget[] __animalTargets;

    [SerializeField] protected GameObject[] __objects;

    [SerializeField] protected CameraTarget __camStroke;
    
    //==========================================================================================================

    public string editorID { get { return __editorID; } }
    /// <summary>
    /// The array properties hand out the serialized arrays themselves. A caller that writes into an
    /// element changes the component's data.
    /// </summary>
    public AnimalClass AnimalClass { get { return __AnimalClass; } }
    public AnimalTarget[] animalTargets { get { return __animalTargets; } }
    public GameObject[] objects { get { return __objects; } }
    public CameraTarget camStroke { get { return __camStroke; } }

    //==========================================================================================================

    void Start ()
    {
    }
    
    //==========================================================================================================

    void Update ()
    {
    }
    
    //==========================================================================================================
}
