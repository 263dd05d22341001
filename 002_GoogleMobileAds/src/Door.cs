/*
 * Opens a door while one or more colliders on layer 11 are inside its trigger, and closes it when
 * the last one leaves. It keeps a list of the distinct colliders inside, so only the first entry
 * and the final exit switch the state. While the door is open, the listed parts are hidden. Each
 * switch sets the Animator's "open" flag and, when sounds are enabled, plays the clip once.
 */
using UnityEngine;

using System.Collections.Generic;

//=============================================================================

public class Door : MonoBehaviour
{
    //==========================================================================================================

    public GameObject[] parts;
    public AudioClip sound;

    private Animator animator;
    private AudioSource audioS;
    
    public const int layer = 11;

    private List <Collider> colliders = new List <Collider>();

    //==========================================================================================================

    public void Awake()
    {
        animator = GetComponent<Animator>();
        audioS = GetComponent<AudioSource>();
        
        // Both the Animator and the AudioSource are optional. Every use checks them for null, and
        // the door starts closed.
        if (animator != null) animator.SetBool ("open", false);
    }
        
    //=======================================================================

    private void OnTriggerEnter (Collider _col)
    {
        if (_col.gameObject.layer != layer)
            return;

        // A repeated enter event from a collider already in the list is ignored, so the list holds
        // each occupant once.
        if (colliders.Contains (_col))
            return;

        colliders.Add (_col);

        // Only the first occupant opens the door. For example, a second collider entering while
        // one is already inside is recorded but changes nothing.
        if (colliders.Count > 1)
            return;

        for (int i = 0; i < parts.Length; ++i)
        {
            parts[i].SetActive (false);
        }

        if (animator != null) animator.SetBool ("open", true);

        if (sound != null && audioS != null && Options.playSounds)
        {
            audioS.PlayOneShot(sound);
        }
    }

    //=======================================================================

    private void OnTriggerExit (Collider _col)
    {
        if (_col.gameObject.layer != layer)
            return;

        // An exit from a collider that was never recorded is ignored, so it cannot shrink the
        // occupant count.
        if (!colliders.Contains (_col))
            return;

        colliders.Remove (_col);

        // The door stays open until the list is empty. For example, with two occupants inside, the
        // first one leaving keeps it open.
        if (colliders.Count > 0)
            return;

        for (int i = 0; i < parts.Length; ++i)
        {
            parts[i].SetActive (true);
        }

        if (animator != null) animator.SetBool ("open", false);

        if (sound != null && audioS != null && Options.playSounds)
        {
            audioS.PlayOneShot(sound);
        }
    }

    //=======================================================================
}
