/*
 * A clickable flap on an animal box. Each click toggles it open or shut, which sets the Animator's
 * "open" flag, plays the flap sound and, on opening, reports a door-open action to the quest
 * system. SetBox must run before OnClick, SetOpen or GetTarget. It stores the owning box and fills
 * the target list that GetTarget searches.
 */
using UnityEngine;

//==========================================================================================================

public class BoxFlap : Clickable
{
    //==========================================================================================================

    private AnimalTarget[] targets;
    private AnimalBox box;
    private bool initialized = false;

    //==========================================================================================================

    public bool open { get; protected set; }

    //==========================================================================================================

    private void Init ()
    {
        // The flag keeps repeated SetBox calls from scanning the children again. The scan passes
        // true, so AnimalTarget components on inactive children are found as well.
        if (!initialized)
        {
            targets = GetComponentsInChildren<AnimalTarget>(true);
            initialized = true;
        }
    }

    //==========================================================================================================

    public void SetBox (AnimalBox _box)
    {
        box = _box;
        Init();
    }

    //==========================================================================================================

    public override bool OnClick ()
    {
        if (!open)
        {
            SetOpen(true);
            return true;
        }
        // The flap shuts on a click only when the box has no animal or its animal is not outside
        // the box. Otherwise the flap stays open. Every path returns true, so each click counts as
        // handled.
        if (box.animal == null || !box.animal.IsOutsideBox())
        {
            SetOpen(false);
            return true;
        }
        return true;
    }

    //==========================================================================================================

    public void SetOpen (bool _open)
    {
        open = _open;
        GetComponent<Animator>().SetBool("open", open);
        Game.PlaySound(SoundType.flap);
        if (_open)
        {
            // box.animal can be null here, and it is passed on as it is.
            QuestSystem.OnAction(ActionType.open_door, box.animal, RoomType.box);
        }
    }

    //==========================================================================================================

    public AnimalTarget GetTarget (AnimalTargetType _type)
    {
        // This is a linear search where the first target of the requested type wins. If no target
        // matches, an error is logged and null is returned.
        for (int i = 0; i < targets.Length; ++i)
        {
            AnimalTarget t = targets[i];
            if (t.type == _type)
            {
                return t;
            }
        }

        Debug.LogError ("BoxFlap.GetTarget: target of type " + _type.ToString() + "not found in box " + box.gameObject.name);
        return null;
    }

    //==========================================================================================================
}
