/*
 * Floating name labels that follow world objects on screen and fade as their target moves away
 * from the screen center. Add clones the prefab under the UINames object through a static instance
 * set in Awake, stores the entry in a static list and places it at once. Update recomputes every
 * entry each frame, and Remove destroys the first entry for a given transform. NamesEntry keeps
 * the original text, outline and shadow colors, so each frame's alpha scales from those values
 * instead of compounding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NamesEntry
{
    public Transform transform;

    public Text text = null;
    public Outline outline = null;
    public Shadow shadow = null;
    public RectTransform rectTrans = null;

    public GameObject obj;

    public float height = 0;

    public Color colText;
    public Color colOutline;
    public Color colShadow;

    public NamesEntry(Transform _transform, float _height, GameObject _prefab, Transform _parent, string _locaID)
    {
        this.obj = Object.Instantiate(_prefab);
        this.obj.SetActive(true);
        this.obj.transform.SetParent(_parent, false);
        this.obj.name = _locaID;
        this.obj.transform.localScale = Vector3.one;

        this.transform = _transform;
        this.text = this.obj.GetComponentInChildren<Text>();
        this.outline = this.obj.GetComponentInChildren<Outline>();
        // an outline is a shadow too: the shadow is the first one that is not an outline
        this.shadow = System.Array.Find(this.obj.GetComponentsInChildren<Shadow>(), s => !(s is Outline));
        this.text.text = LocaManager.GetString(_locaID);
        this.rectTrans = this.text.rectTransform;

        this.height = _height;

        if (text != null)
        {
            colText = text.color;
        }

        if (outline != null)
        {
            colOutline = outline.effectColor;
        }

        if (shadow != null)
        {
            colShadow = shadow.effectColor;
        }
    }
}

public class UINames : UIGroup
{
    // object with this components is required for text color animation
    public GameObject prefab;

    const float distanceRange = 0.2f;

    static UINames instance;

    static List<NamesEntry> list = new List<NamesEntry>();
    static Vector3 center = new Vector3(0.5f, 0.5f, 0);

    void Awake()
    {
        instance = this;
    }

    public override void Init()
    {
        prefab.SetActive(false);
        base.Init();
    }

    public override void Reset()
    {
        base.Reset();
    }

    protected void Update()
    {
        for (int i = 0; i < list.Count; ++i)
        {
            Calculate(list[i]);
        }

        base.Update();
    }

    public static void Calculate(NamesEntry _entry)
    {
        // check if out of screen
        var pos0 = Camera.main.WorldToViewportPoint(_entry.transform.position);
        // behind the camera the point is mirrored through the center: such a label is hidden
        var behind = pos0.z < 0;
        pos0.z = 0;
        // Distance is measured in viewport units, where the screen center is (0.5, 0.5) and the
        // corners lie about 0.71 away.
        var distance = Vector3.Distance(pos0, center);

        var amp = 1f;

        // distance relative to a few centimeter distance from screen center
        var f1 = distanceRange / distance * amp;

        // minus distance from screen center view
        f1 -= distanceRange;

        f1 = Mathf.Clamp01(f1);

        var alpha = behind ? 0 : f1 * f1;

        // Disabled labels are still recolored and positioned below, so they are up to date when
        // they fade back in.
        _entry.obj.SetActive(alpha > 0.05f);

        // text color
        if (_entry.text != null)
        {
            Color col = _entry.colText;
            col.a = _entry.colText.a * alpha;
            _entry.text.color = col;
        }

        // outline color
        if (_entry.outline != null)
        {
            Color col = _entry.colOutline;
            col.a = _entry.colOutline.a * alpha;
            _entry.outline.effectColor = col;
        }

        // shadow color
        if (_entry.shadow != null)
        {
            Color col = _entry.colShadow;
            col.a = _entry.colShadow.a * alpha;
            _entry.shadow.effectColor = col;
        }

        // set position with some height aboce target
        var pos = _entry.transform.position;
        // The height is added in world units before projecting, so the label sits above the
        // target's pivot in the world rather than a fixed number of pixels above it.
        pos.y += _entry.height;
        _entry.rectTrans.position = Camera.main.WorldToScreenPoint(pos);
    }

    public static void Add(Transform _transform, float _height, string _locaID)
    {
        // create 
        var entry = new NamesEntry(_transform, _height, instance.prefab, instance.transform, _locaID);
        list.Add(entry);

        Calculate(entry);
    }

    public static void Remove(Transform _transform)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].transform == _transform)
            {
                Object.Destroy(list[i].obj);
                // Only the first matching entry is removed, and the return stops the loop before
                // the shifted list is read again.
                list.Remove(list[i]);
                return;
            }
        }
    }
}
