/*
 * Forces a garbage collection on start and records, through touchToContinue, that the player has
 * touched to continue.
 */
using UnityEngine;
using System;

public class StartController : MonoBehaviour {

    private bool waitingForTouch;

    void Awake()
    {
        System.GC.Collect();
        
        waitingForTouch = false;

    }


    // Wait for user touch
    public void touchToContinue()
    {
        waitingForTouch = true;
    }
    
}
