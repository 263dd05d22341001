/*
 * Drives a rewarded-video button through its display states, showing exactly one of four child
 * objects for free, full, feature active or waiting; none shows for disabled or undef. Update
 * polls video availability only while the button is free or waiting and flips between those two
 * when availability changes. Other states stay until set explicitly. SetFeatureActive(false) falls
 * back to waiting when ads are active, and to full otherwise.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Analytics;

public class RewardedVideoButton : MonoBehaviour
{
    public RewardedVideoButtonState state { get; protected set; }

    [SerializeField] protected GameObject objButtonFree;
    [SerializeField] protected GameObject objButtonFull;
    [SerializeField] protected GameObject objFeatureActive;
    [SerializeField] protected Text txtFeatureActive;
    [SerializeField] protected GameObject objButtonWaitingForVideo;

    void Start()
    {
        SetFeatureActive(false, string.Empty);
    }

    void Update()
    {
        switch (state)
        {
            case RewardedVideoButtonState.free:
            case RewardedVideoButtonState.waiting:
                // The state is out of sync when availability differs from being free: a video is
                // available while waiting, or none is available while free.
                if (IronSourceWrapper.IsVideoAvailable() != (state == RewardedVideoButtonState.free))
                {
                    SetState(IronSourceWrapper.IsVideoAvailable() ? RewardedVideoButtonState.free : RewardedVideoButtonState.waiting);
                }
                break;
        }
    }

    public void SetFeatureActive(bool _active, string _txt)
    {
        if (_active)
        {
            SetState(RewardedVideoButtonState.featureActive);
            txtFeatureActive.text = _txt;
        }
        else
        {
            // Waiting acts as a starting point here; the next Update moves it to free if a video
            // is already available.
            SetState( IronSourceWrapper.adsActive ? RewardedVideoButtonState.waiting : RewardedVideoButtonState.full);
        }
    }

    public void Disable()
    {
        SetState(RewardedVideoButtonState.disabled);
    }

    public void Reset()
    {
        SetState(RewardedVideoButtonState.undef);
    }

    protected void SetState(RewardedVideoButtonState _state)
    {
        state = _state;

        objButtonFree.SetActive(state == RewardedVideoButtonState.free);
        objButtonFull.SetActive(state == RewardedVideoButtonState.full);
        objFeatureActive.SetActive(state == RewardedVideoButtonState.featureActive);
        objButtonWaitingForVideo.SetActive(state == RewardedVideoButtonState.waiting);

    }

    /// <summary>
    /// Disabled, feature active and undef count as inactive.
    /// </summary>
    public bool IsButtonActive()
    {
        switch (state)
        {
            case RewardedVideoButtonState.free:
            case RewardedVideoButtonState.full:
            case RewardedVideoButtonState.waiting:
                return true;

            default:
                return false;
        }
    }
}
