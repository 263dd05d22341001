/*
 * A single reward icon that travels from a start to a target screen position and is then credited
 * to the player once. Init activates and places it at zero scale in the wait state and derives its
 * flight time. An outside driver then advances state, calls SetProgress and the animator helpers,
 * and finally calls Collect. Collect credits by type and returns false on repeat calls. OnDestroy
 * logs an error for any icon destroyed uncollected, which is why InitPrefab marks template objects
 * as collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardIcon : MonoBehaviour
{
    public Image icon;
    public FlyingObjectType type;

    /// <summary>
    /// Not serialized, so these hold runtime values set by Init rather than inspector values.
    /// </summary>
    [System.NonSerialized]
    public string id = string.Empty;

    [System.NonSerialized]
    public float counter;
    [System.NonSerialized]
    public float waitEndDuration;
    [System.NonSerialized]
    public float flyDuration;
    [System.NonSerialized]
    public int rewardValue;
    [System.NonSerialized]
    public State state;
    [System.NonSerialized]
    public bool collected;

    Vector2 startPos;
    Vector2 targetPos;

    protected Animator animator;

    public void InitPrefab()
    {
        collected = true; // avoid "collected" errors for prefab objects
        gameObject.SetActive(false);
    }

    public void Init(string _id, Sprite _icon, int _value, Vector2 _startPos, Vector2 _targetPos, Transform _parent, float _counter, float _waitEndDuration)
    {
        gameObject.SetActive(true);
        transform.SetParent(_parent, false);
        transform.localScale = Vector3.zero;
        startPos = _startPos;
        targetPos = _targetPos;
        transform.position = startPos;
        collected = false;

        animator = GetComponent<Animator>();

        state = State.wait;

        if (_icon != null)
            icon.sprite = _icon;

        id = _id;

        rewardValue = _value;

        counter = _counter;
        waitEndDuration = _waitEndDuration;

        var diff = targetPos - startPos;
        // Flight time grows with distance: a flight as long as the screen diagonal takes
        // timeToFlyMax, and half that distance takes half the time.
        flyDuration = diff.magnitude / UIRewards.screenDiagonal * UIRewards.timeToFlyMax;

        state = State.wait;
    }

    public void SetProgress(float _progress)
    {
        // Items stay in place; other types move along a straight line, with progress 0 at the
        // start and 1 at the target, and Lerp clamps values outside that range.
        if (type != FlyingObjectType.item)
        {
            transform.position = Vector3.Lerp(startPos, targetPos, _progress);
        }
    }

    /// <summary>
    /// Compares by reference with the animator fetched in Init, so this returns false for an icon
    /// that was never initialized.
    /// </summary>
    public bool CheckAnimator(Animator _animator)
    { 
        return animator == _animator;
    }

    public void SetTrigger(string _trigger)
    {
        if (animator != null) animator.SetTrigger(_trigger);
    }

    public void SetBool(string _id, bool _value)
    {
        if (animator != null) animator.SetBool(_id, _value);
    }

    void OnDestroy()
    {
        if (!collected)
        {
            Debug.LogError("RewardIcon.OnDestroy: destroyed before collected - " + id + " of type " + type.ToString());
        }
    }

    // collect this reward
    // returns false if already collected
    public bool Collect(bool _save)
    {
        // The _save flag reaches only the coin and diamond credits; a type matching none of the
        // cases is still marked collected, with nothing credited.
        if (!collected)
        {
            switch (type)
            {
                case FlyingObjectType.coin:
                {
                    Store.IngameStore.AddCoins(rewardValue, _save);
                    break;
                }

                case FlyingObjectType.diamond:
                {
                    Store.IngameStore.AddDiamonds(rewardValue, _save);
                    break;
                }

                case FlyingObjectType.xp:
                {
                    PlayerData.AddXP(rewardValue);
                    break;
                }

                case FlyingObjectType.item:
                {
                    Inventory.AddItem(id, 1);
                    break;
                }

                case FlyingObjectType.unlock:
                {
                    Game.OnUnlock(id);
                    break;
                }
            }
            collected = true;
            return true;
        }
        return false;
    }

    public enum State
    {
        wait = 0,
        grow,
        fly,
        shrink,
        waitEnd
    }

    // return true, if opject type supports the flying rewards feature in UIRewards
    public bool HasFlyState()
    {
        // Only coin, xp and diamond report a fly state; item, unlock and any other type return
        // false.
        switch (type)
        {
            case FlyingObjectType.coin:
            case FlyingObjectType.xp:
            case FlyingObjectType.diamond:
                return true;
        }

        return false;
    }
}
