/*
 * Animator state behaviour that passes state-machine callbacks on to the animal's AnimalMover, or
 * sets animator parameters, depending on the configured animEvent. Entering a state handles the
 * start, spirometry and item-clearing events. Leaving a state handles the end and leave events.
 * The update callback fires checkIdle and generateRandom once per completed loop of the state,
 * which lastLoop tracks.
 */
using UnityEngine;

public class AnimalAnimEvent : StateMachineBehaviour
{
	public AnimalAnimEventType animEvent;
	public AnimalSpecialAnimationType animType;

	/// <summary>
	/// Loop boundary already handled. OnStateEnter sets it to 1, so nothing fires during the first
	/// pass of the clip.
	/// </summary>
	protected float lastLoop = 0;
	/// <summary>
	/// -1 means there is no previous value yet, so the first draw accepts any of 0..10.
	/// </summary>
	protected int lastRandVal = -1;

	public override void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		lastLoop = 1;
		switch (animEvent)
		{
			case AnimalAnimEventType.animationStart:
				switch (animType)
				{
					case AnimalSpecialAnimationType.idle:
						break;
				}
				CallMover(_animator, animEvent, animType);
				break;

			case AnimalAnimEventType.spirometry:
				MinigameManager.OnAnimalEvent(AnimalAnimEventType.spirometry);
				break;
			
			case AnimalAnimEventType.clearItem:
				_animator.SetInteger("item", -1);
				break;

			case AnimalAnimEventType.generateRandom:
				break;
		}
	}

	public override void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		switch (animEvent)
		{
			case AnimalAnimEventType.animationEnd:
				switch (animType)
				{
					case AnimalSpecialAnimationType.idle:
						break;
				}
				CallMover(_animator, animEvent, animType);
				break;

			case AnimalAnimEventType.leaveAnimState:
				CallMover(_animator, animEvent, animType);
				break;
		}
	}

	public override void OnStateUpdate(Animator _animator, AnimatorStateInfo _animatorStateInfo, int _layerIndex)
	{
		// Fires once each time normalizedTime crosses a whole number. With lastLoop 1 and a time
		// of 1.02 it fires, and lastLoop then becomes 2, so it stays quiet until the time passes
		// 2.
		if(lastLoop < _animatorStateInfo.normalizedTime)
		{
			switch (animEvent)
			{
				case AnimalAnimEventType.checkIdle:
					switch (animType)
					{
						case AnimalSpecialAnimationType.idle:
						case AnimalSpecialAnimationType.sleep:
							break;
					}
					CallMover(_animator, animEvent, animType);
					break;

				case AnimalAnimEventType.generateRandom:
					int rnd = 0;
					do
					{
						// The integer range is 0..10 inclusive, which gives variation values 0.0
						// to 1.0 in steps of 0.1. The loop redraws, so the same value never comes
						// twice in a row.
						rnd = Random.Range(0, 11);
					} while (rnd == lastRandVal);
					_animator.SetFloat("variation", rnd * 0.1f);
					lastRandVal = rnd;
					break;
			}
		}
		lastLoop = Mathf.Ceil(_animatorStateInfo.normalizedTime);
	}

	/// <summary>
	/// Looks up the mover on the animator's own object and logs an error instead of calling it when
	/// there is none.
	/// </summary>
	protected void CallMover(Animator _animator, AnimalAnimEventType _event, AnimalSpecialAnimationType _animType)
	{
		AnimalMover mover = _animator.GetComponent<AnimalMover>();
		if(mover == null)
			Debug.LogError("AnimalAnimEvent.OnAnimationEvent - " + _animator.gameObject.name + " has no mover!");
		else
			mover.OnAnimationEvent(_event, _animType);
	}
}
