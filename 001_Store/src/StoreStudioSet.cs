/*
 * A preview stage found by id. Activate shows the stage, spawns the prefab under the position
 * anchor, turns on the animator's preview flag if an animator exists, and returns the camera's
 * target texture. Deactivate destroys the spawned object and hides the stage.
 */
using UnityEngine;

public class StoreStudioSet : MonoBehaviour
{
    [SerializeField]
    protected int               __id;

    [SerializeField]
    protected Camera            cam;

    [SerializeField]
    protected GameObject        position;

    protected GameObject        obj = null;


    public int id { get { return __id; } }

    public RenderTexture Activate(GameObject _prefab)
    {
        gameObject.SetActive(true);
        obj = Instantiate(_prefab);
        obj.transform.SetParent(position.transform, false);
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);

        Animator anim = obj.GetComponent<Animator>();
        if (anim != null)
            anim.SetBool("preview", true);

        return cam.targetTexture;
    }

    public void Deactivate()
    {
        if (obj != null)
        {
            Destroy(obj);
            obj = null;
        }

        gameObject.SetActive(false);
    }
}
