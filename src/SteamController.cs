/*
 * Logs the Steam user's persona name at startup, if the Steam manager is initialized.
 */
using UnityEngine;
using Steamworks;

    public class SteamController : MonoBehaviour 
    {
        // Use this for initialization
        void Start()
        {
            if (SteamManager.Initialized)
            {
                string name = SteamFriends.GetPersonaName();
                Debug.Log(name);
            }
        }

    }
