/*
 * Drives a bubble object through a show, stay and remove animation cycle. Init picks a random
 * material and hides the object at zero scale, and Show activates it and starts the show clip at a
 * random point. Update moves state 0 to 1 when the show clip ends, starting the optional stay
 * clip, and moves state 2 to 3 when the remove clip ends, then deactivates the object. Remove uses
 * the Animation component that Show caches, so Show must run first.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
public class BubblePosition : MonoBehaviour
{
    [SerializeField]
    protected AnimationClip aniShow;
    [SerializeField]
    protected Material[] materials;
    [SerializeField]
    protected AnimationClip aniStay;
    [SerializeField]
    protected AnimationClip aniRemove;

    protected Animation ani;
    /// <summary>
    /// state: -1 before Show, 0 showing, 1 staying, 2 removing, 3 removed and hidden; Update only
    /// acts on 0 and 2.
    /// </summary>
    protected int state = -1;

    //-----------------------------------------------------------------------------
    public void Init()
    {
        GetComponentInChildren<Renderer>(true).material = materials[UnityEngine.Random.Range(0, materials.Length)];

        gameObject.SetActive(false);
        transform.localScale = Vector3.zero;
    }

	//-----------------------------------------------------------------------------
	public void OrientTo(Vector3 _pos)
	{
		transform.rotation = Quaternion.LookRotation(_pos);
	}

	//-----------------------------------------------------------------------------
	public void Show()
    {
        gameObject.SetActive(true);

        ani = GetComponent<Animation>();
        if (ani == null)
        {
            Debug.LogError("BubblePosition without animation component in " + transform.parent.name);
            return;
        }

        ani.clip = aniShow;
        ani.Play();
        // A random normalized start time keeps bubbles shown at the same moment out of step; for
        // example, 0.5 starts halfway through the show clip.
        ani[aniShow.name].normalizedTime = UnityEngine.Random.Range(0f, 1f);
        state = 0;
    }

    //-----------------------------------------------------------------------------
    private void Update()
    {
        if (state == 0) // showing
        {
            if (ani.isPlaying == false)
            {
                if (aniStay != null)
                {
                    ani.clip = aniStay;
                    ani.Play();
                }
                state = 1;
            }
        }
        else if (state == 2) // removing
        {
            if (ani.isPlaying == false)
            {
                gameObject.SetActive(false);
                state = 3;
            }
        }
    }

    //-----------------------------------------------------------------------------
    public void Remove()
    {
        if (aniRemove != null)
        {
            ani.clip = aniRemove;
            ani.Play();
        }
        else
        {
            ani.Stop();
        }
        state = 2;
    }

    //-----------------------------------------------------------------------------
    public static int Compare(BubblePosition _a, BubblePosition _b)
    {
        // Orders bubbles by GameObject name using string.CompareTo, which fits a Comparison
        // delegate for sorting.
        return _a.gameObject.name.CompareTo(_b.gameObject.name);
    }
}
