/*
 * Runs the discharge step: marks the animal discharged and, after a short delay, plays either the
 * healed or the referred reaction, depending on the healed flag read in Init. Update spawns the
 * matching effect at the animal once, and the effect's completion callback moves the phase to
 * done.
 */
#pragma warning disable 649 // unset SerializeFields

using UnityEngine;

//-------------------------------------------------------------------------------------------------
// MinigameDischarge
//-------------------------------------------------------------------------------------------------

public class MinigameDischarge: IMinigame
{
	public GameObject fxPrefabHealed;
	public GameObject fxPrefabReferred;
	public float delay = 0.5f;
    
	protected float time;
	protected Fx fx;
	protected bool healed;
    
	/// <summary>
	/// healed is read once here, so the reaction shown follows the animal's state at the start.
	/// </summary>
	public override void Init(TherapyID _therapy, bool _teleported )
	{
		CamControl.SetMode(CamMode.move, new MovePosition(Room.selected.GetCamTarget()));
		Room.selected.animal.discharged = true;
		phase = MinigamePhase.waitForDelay;
		healed = Room.selected.animal.healed;
		time = 0f;

		base.Init(_therapy, _teleported);
	}

	public void OnDestroy()
	{
		// The callback passed to fx.Init is cleared so a running effect has nothing to call on
		// this destroyed minigame.
		if (fx != null)
			fx.ResetCallback();
            
		base.OnDestroy();
	}


	//----------------------------------------------------------------------------------------------
	// update
	//----------------------------------------------------------------------------------------------
	
	protected void Update()
	{
		time += Time.deltaTime;
		// The phase check makes this branch run only once, because it moves the phase on to
		// waitForRemoval.
		if (time > delay && phase == MinigamePhase.waitForDelay) {
			Room.selected.animal.SetTrigger( healed ? MoverTigger.healed : MoverTigger.referred, true );
			fx = Game.InstantiatePrefab<Fx>( healed ? fxPrefabHealed : fxPrefabReferred, null, true );
			fx.transform.position = Room.selected.animal.transform.position;
			fx.Init( OnFxDone );
			phase = MinigamePhase.waitForRemoval;
		}
		
		base.Update();
	}

	public void OnFxDone( Fx _fx )
	{
		phase = MinigamePhase.done;
	}
}

//-------------------------------------------------------------------------------------------------
// end of file
//-------------------------------------------------------------------------------------------------
