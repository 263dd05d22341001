using UnityEngine;

public class FxManager : MonoBehaviour
{
    [SerializeField] protected FxInfo[] infos;

    protected static FxManager instance = null;

    /// <summary>
    /// Clones the first prefab whose type matches _type, puts it under _parent and initialises it.
    /// Returns null when the type is missing, has no prefab, or the prefab has no Fx component.
    /// _pos is its local position under _parent.
    /// </summary>
    public static Fx Create (FxType _type, Transform _parent, Vector3 _pos, System.Action<Fx> _onDestroy)
    {
        for (int i = 0; i < instance.infos.Length; i++)
        {
            if (instance.infos[i].type == _type)
            {
                if (instance.infos[i].prefab == null)
                {
                    Debug.LogError("FxManager.Create - prefab not set: " + _type.ToString());
                    return null;
                }

                GameObject o = GameObject.Instantiate(instance.infos[i].prefab);
                o.SetActive(true);

                o.transform.SetParent(_parent, false);
                o.name = "fx_" + _type.ToString();

                o.transform.localScale = Vector3.one;
                // The clone is activated, so the prefab may be kept inactive.
                o.transform.localPosition = _pos;

                Fx fx = o.GetComponent<Fx>();

                if (fx == null)
                {
                    Debug.LogError("FxManager.Create - prefab has no Fx component: " + _type.ToString());
                    return null;
                }

                fx.Init(_onDestroy);

                return fx;
            }
        }

        Debug.LogError("FxManager.Create - could not find: " + _type.ToString());

        return null;
    }

    public void Awake ()
    {
        instance = this;
    }
}
