/*
 * Shows a 3D button's state by activating whichever of three assigned GameObjects matches it, and
 * exposes the serialized button type read-only.
 */
using UnityEngine;


//=============================================================================

public class Button3D : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector; the type property only reads it.
    /// </summary>
    [SerializeField] protected Button3DType __type;

    [SerializeField] protected GameObject objNormal;
    [SerializeField] protected GameObject objPressed;
    [SerializeField] protected GameObject objDeactivated;

    //==========================================================================================================

    public Button3DType type { get { return __type; } }

    /// <summary>
    /// Holds the enum's default value until SetState is first called, and the objects are not
    /// synced to it before that call.
    /// </summary>
    public Button3DState state { get; protected set; }

    //==========================================================================================================

    public void SetState (Button3DState _state)
    {
        // The state is recorded even when all three objects are unassigned.
        state = _state;

        // Exactly one of the three objects matches a given state. Unassigned objects are skipped,
        // and any other state hides all three.
        if (objNormal != null) objNormal.SetActive (state == Button3DState.normal);
        if (objPressed != null) objPressed.SetActive (state == Button3DState.pressed);
        if (objDeactivated != null) objDeactivated.SetActive (state == Button3DState.deactivated);
    }

    //==========================================================================================================


}
