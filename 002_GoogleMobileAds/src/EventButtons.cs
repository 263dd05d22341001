/*
 * Shows a row of clickable event buttons with counters, at most one visible button per event type.
 * AddButton updates the counter of a visible button of that type or queues a request. Update
 * releases queued requests one at a time, spaced by newButtonDelay, each time cloning the inactive
 * template button of the matching type. A click or RemoveButton starts a button's remove
 * animation. When the animation stops, the button asks its parent to destroy it and drop it from
 * the active list. The templates are the EventButton children collected in Awake, and Awake
 * deactivates them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventButton : MonoBehaviour
{
    [SerializeField]
    protected EventButtonType               __type;
    [SerializeField]
    protected Notifier                      notifier;
    [SerializeField]
    protected AudioClip                     __sound;
    [SerializeField]
    protected string                        removeClipName;
    protected EventButtons                  buttonParent;

    public EventButtonType                  type            { get { return __type; } }
    public AudioClip                        sound           { get { return __sound; } }
    /// <summary>
    /// Set by Remove and never cleared. While true, the parent skips this button when updating
    /// counters or removing by type.
    /// </summary>
    public bool                             remove          { get; protected set; }
    public int                              count           { get; protected set; }

    public void                             Init            ( EventButtons _buttonParent,
                                                              int _count)
    {
        buttonParent = _buttonParent;
        SetCounter( _count);
    }

    /// <summary>
    /// Polls only after Remove. On the first frame the animation is no longer playing, the parent
    /// destroys this object.
    /// </summary>
    void                                    Update          ()
    {
        if ( remove && !GetComponent<Animation>().isPlaying)
        {
            buttonParent.OnRemoveAniDone( this);
        }
    }

    public void                             OnClick         ()
    {
        buttonParent.OnButton( this);
    }

    /// <summary>
    /// Plays the clip named removeClipName; destruction waits until Update sees that the animation
    /// has stopped.
    /// </summary>
    public void                             Remove          ()
    {
        GetComponent<Animation>().Play( removeClipName);
        remove = true;
    }

    /// <summary>
    /// The notifier is optional; without one the count is only stored.
    /// </summary>
    public void                             SetCounter      ( int _count)
    {
        count = _count;
        if ( notifier != null)
        {
            notifier.SetValue( _count);
        }
    }
}


/// <summary>
/// Pairs an event type with its spawned button. The count and terminated fields are runtime-only
/// and are not serialized.
/// </summary>
[Serializable]
public class EventButtonInfo
{
    public EventButtonType                  type;
    public EventButton                      button;
    [NonSerialized]
    public int                              count;
    
    [NonSerialized]
    public bool                             terminated;

    public                                  EventButtonInfo ()
    {
        type = EventButtonType.undef;
    }

    public                                  EventButtonInfo ( EventButtonType _type,
                                                              int _count)
    {
        type = _type;
        count = _count;
    }
}


public class EventButtons : MonoBehaviour
{
    [SerializeField]
    protected float                         newButtonDelay = 0.2f; // delay time between showing new buttons
    /// <summary>
    /// Requests waiting to be spawned, oldest first.
    /// </summary>
    protected List<EventButtonInfo>         pending = new List<EventButtonInfo>();
    /// <summary>
    /// Spawned buttons, including ones still playing their remove animation.
    /// </summary>
    protected List<EventButtonInfo>         activeButtons = new List<EventButtonInfo>();
    /// <summary>
    /// Seconds left until the next pending request may spawn. It only counts down while something
    /// is pending.
    /// </summary>
    protected float                         pendingCounter;
    protected EventButton[]                 prefabs;
    
    void                                    Awake           ()
    {
        prefabs = GetComponentsInChildren<EventButton>( true);
        for ( int cc = 0; cc < prefabs.Length; cc++)
        {
            prefabs[ cc].gameObject.SetActive( false);
        }
    }

    void                                    Update          ()
    {
        if ( pending.Count > 0)
        {
            // With newButtonDelay 0.2 and two queued requests, the first spawns on the first frame
            // the counter reaches 0 or less and the counter goes up by 0.2. The second spawns
            // about 0.2 seconds later.
            pendingCounter = pendingCounter - Time.deltaTime;
            if ( pendingCounter <= 0.0f)
            {
                InstantiateButton( pending[ 0].type, pending[ 0].count);
                pending.RemoveAt( 0);
                // Adding the delay instead of resetting the counter keeps the spacing even when a
                // frame overshoots.
                pendingCounter += newButtonDelay;
            }
        }
    }

    // main control to add buttons
    public void                             AddButton       ( EventButtonType _type,
                                                              int _count,
                                                              bool _overrideCount,
                                                              bool _playSoundIfAlreadyVisible)
    {
        // The global indicator follows whether the count is positive, whether the button gets
        // updated or queued.
        GlobalIndicators.Show( _type, _count > 0);
        // A type that is already on screen (and not being removed) only has its counter updated, and
        // its sound plays only when asked to. Types still queued are not checked, so they can be
        // queued twice.
        for ( int cc = 0; cc < activeButtons.Count; cc++)
        {
            if ( activeButtons[ cc].type == _type && !activeButtons[ cc].button.remove)
            {
                if ( _overrideCount)
                {
                    activeButtons[ cc].button.SetCounter( _count);
                }
                else
                {
                    // Adds to the shown counter: a count of 2 plus 3 shows 5.
                    activeButtons[ cc].button.SetCounter( activeButtons[ cc].button.count + _count);
                }
                if ( activeButtons[ cc].button.sound != null && Options.playSounds && _playSoundIfAlreadyVisible)
                {
                    GetComponent<AudioSource>().PlayOneShot( activeButtons[ cc].button.sound);
                }
                return;
            }
        }
        pending.Add( new EventButtonInfo( _type, _count));
    }

    /// <summary>
    /// Clones the first template of the type under that template's parent. A type with no template
    /// is dropped without a message and never becomes active.
    /// </summary>
    protected void                          InstantiateButton
                                                            ( EventButtonType _type,
                                                              int _counter)
    {
        EventButtonInfo info = new EventButtonInfo( _type, _counter);
        for ( int cc = 0; cc < prefabs.Length; cc++)
        {
            if ( _type == prefabs[ cc].type)
            {
                info.button = Game.InstantiatePrefab<EventButton>( prefabs[ cc].gameObject, prefabs[ cc].transform.parent, true);
                info.button.Init( this, _counter);
                activeButtons.Add( info);
                // The spawn sound plays only when the button has one and sounds are enabled.
                if ( info.button.sound != null && Options.playSounds)
                {
                    GetComponent<AudioSource>().PlayOneShot( info.button.sound);
                }
                return;
            }
        }
    }

    // called from EventButton to signalize a onclick-event
    public void                             OnButton        ( EventButton _button)
    {
        // the click is ignored while a switch to deco mode is pending, so the button stays
        if ( UISystem.nextState == UIStateID.decoMode)
        {
            return;
        }
        // The UI is told about the event before the button starts leaving.
        IngameUI.OnEventButton( _button.type);
        _button.Remove();
    }

    /// <summary>
    /// Only the first active button of the type not yet being removed is removed; queued entries of
    /// that type stay queued.
    /// </summary>
    public void                             RemoveButton    ( EventButtonType _type)
    {
        // Hides the global indicator even when no visible button matches.
        GlobalIndicators.Show( _type, false);
        for ( int cc = 0; cc < activeButtons.Count; cc++)
        {
            if ( activeButtons[ cc].type == _type && !activeButtons[ cc].button.remove)
            {
                activeButtons[ cc].button.Remove();
                return;
            }
        }
    }

    // called from EventButton to signalize the end of its remove-animation
    public void                             OnRemoveAniDone ( EventButton _button)
    {
        for ( int cc = 0; cc < activeButtons.Count; cc++)
        {
            if ( activeButtons[ cc].button == _button)
            {
                // Destroy takes effect at the end of the frame; removing the entry now stops the
                // parent from using the button in the meantime.
                Destroy( _button.gameObject);
                activeButtons.RemoveAt( cc);
                return;
            }
        }
    }
}
