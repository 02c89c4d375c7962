/*
 * Plays Open once every listed WaveManager has been destroyed, then disables itself so it fires
 * only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenWhenAllAreKilled : MonoBehaviour
{
    [SerializeField]
    private List<WaveManager> managers = new List<WaveManager>();
    [SerializeField]
    Animator anim;
    void Start()
    {
        
    }

 
    void Update()
    {
        foreach (WaveManager c in managers)
        {
            // A destroyed Unity object compares equal to null here.
            if(c == null)
            {
                managers.Remove(c);
                // Returning right after Remove avoids continuing a foreach over a changed list. At
                // most one entry is cleared per frame.
                return;
            }
        }
        if(managers.Count == 0)
        {
            anim.Play("Open");
            this.enabled = false;
        }
    }
}
