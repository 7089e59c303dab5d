/*
 * Controls what the bar scene shows. ActivateCompanion enables one of three companion controllers
 * by key and ignores unknown keys. The Show methods switch between the companions group, the
 * bogdan object alone, or bogdan together with the thing object.
 */
using UnityEngine;

public class Pub : MonoBehaviour 
{
    public Companion companion;
    public GameObject bogdan;
    public GameObject companions;
    public CompanionController asian;
    public CompanionController trap;
    public CompanionController kate;
    public GameObject thing;

    /// <summary>
    /// The keys match the companionPrefix values that Dialogue sets: asian, trap and kate.
    /// </summary>
    public void ActivateCompanion(string pref)
    {
        switch(pref)
        {
            case "asian":
            {

                asian.enabled           = true;
                break;
            }
            case "trap":
            {

                trap.enabled            = true;
                break;
            }
            case "kate":
            {

                kate.enabled            = true;
                break;
            }
        }
    
    }

    public void ShowCompanions()
    {
        bogdan.SetActive(false);
        companions.SetActive(true);
        thing.SetActive(false);
    }

    public void ShowBogdan()
    {
        bogdan.SetActive(true);
        companions.SetActive(false);
        thing.SetActive(false);
    }

    /// <summary>
    /// Same as ShowBogdan except that thing is shown as well.
    /// </summary>
    public void ShowThing()
    {
        bogdan.SetActive(true);
        companions.SetActive(false);
        thing.SetActive(true);
    }
}
