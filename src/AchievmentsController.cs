/*
 * Keeps a table of Steam achievements, unlocks them on request and registers for Steam's stats and
 * achievement-stored callbacks. UnlockAchievement marks matching entries, calls SetAchievement and
 * raises a flag that Update turns into StoreStats calls, retried every frame until one succeeds.
 * Start runs as a coroutine: it publishes the singleton at once, but reads the app ID and
 * registers the callbacks only after a one-second wait. When stats for this app arrive, each
 * entry's achieved flag and display text are replaced with Steam's values.
 */
using System.Collections;
using Steamworks;
using UnityEngine;

    /// <summary>
    /// Documentation for Steam Achievements can be found at https://partner.steamgames.com/doc/features/achievements
    /// 
    /// You need to setup your Achievements in Steamworks before using this system. 
    /// </summary>
    public class AchievmentsController : MonoBehaviour
    {
        

        /// <summary>
        /// Set at the start of Start, before its wait, and read through getInstance; if several
        /// components run Start, the last one to run wins.
        /// </summary>
        private static AchievmentsController instance;
        /// <summary>
        /// Holds its default until Start's wait ends; both callbacks compare incoming game IDs
        /// against it to drop data for other apps.
        /// </summary>
        private CGameID steamGameID;
        private bool statsValid;
        /// <summary>
        /// Pending-store flag: UnlockAchievement sets it, and Update clears it only after a
        /// successful StoreStats.
        /// </summary>
        private bool storeStats;

        // Achievement array which will hold data about all our Achievements
        private Achievement_t[] m_Achievements =
        {
            new Achievement_t(Achievement.ach_buy_game, "Разумная покупка", string.Empty),
            new Achievement_t(Achievement.ach_rip_cave, "Юмор не для слабых умов", string.Empty),
            new Achievement_t(Achievement.ach_complete_kate, "Пау-чика-пау-пау", string.Empty),
            new Achievement_t(Achievement.ach_fail_kate, "Грязное животное", string.Empty),
            new Achievement_t(Achievement.ach_complete_trap, "Толерантность", string.Empty),
            new Achievement_t(Achievement.ach_fail_trap, "It's a trap!", string.Empty),
            new Achievement_t(Achievement.ach_complete_asian, "Дружба народов", string.Empty),
            new Achievement_t(Achievement.ach_fail_asian, "Бурятская ярость", string.Empty),
            new Achievement_t(Achievement.ach_kill_all_thugs, "Биполярное расстройство", string.Empty),
            new Achievement_t(Achievement.ach_reach_sanfran, "Никогда не думал, что увиже СанФранциско снова!", string.Empty),
            new Achievement_t(Achievement.ach_uneducable, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_no_way_back, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_bad_ending, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_smart_move, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_hard_to_learn, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_mortal_combat, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_greben, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_arestant, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_erudite, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_your_mama_so, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_culture_capital, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_game_of_age, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_win_todder, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_doctor_todder, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_laser_show, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_chickenmobile, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_classic, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_mlg, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_pill, string.Empty, string.Empty),
            new Achievement_t(Achievement.ach_boxer, string.Empty, string.Empty)
        };

        // Callbacks
        protected Callback<UserAchievementStored_t> userAchievmentStored;
        
        /// <summary>
        /// Both callback objects are kept in fields so the registrations made in Start stay
        /// referenced for the component's lifetime.
        /// </summary>
        protected Callback<UserStatsReceived_t> userStatsRecieved;
        
        


        /// <summary>
        /// Unlock this achievement
        /// </summary>
        /// <param name="ach"></param>
        public void UnlockAchievement(Achievement ach)
        {
            // The enum member's ToString is sent as the achievement's API name, so member names
            // must match the names registered with Steam exactly; the loop does not stop at the
            // first hit, so duplicate entries are all marked.
            for (int i = 0; i< m_Achievements.Length; i++)
            {
                
                if (m_Achievements[i].m_eAchievementID == ach)
                {
                    m_Achievements[i].m_bAchieved = true;
                    SteamUserStats.SetAchievement(m_Achievements[i].m_eAchievementID.ToString());
                    print("asdad");
                }
            }
            print("asdad");
            // Raised even when no entry matched, so Update still attempts a StoreStats on the next
            // frame.
            storeStats = true;
        }
        
        /// <summary>
        /// A class rather than a struct, so the foreach in OnUserStatsReceived can pass a field of
        /// each entry by out and update the array's entries in place.
        /// </summary>
        public class Achievement_t
        {
            public Achievement m_eAchievementID;
            public string m_strName;
            public string m_strDescription;
            public bool m_bAchieved;

            /// <summary>
            /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
            /// </summary>
            /// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
            /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
            /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
            public Achievement_t(Achievement achievementID, string name, string desc)
            {
                m_eAchievementID = achievementID;
                m_strName = name;
                m_strDescription = desc;
                m_bAchieved = false;
            }
        }

        void Update()
        {
            if (storeStats)
            {
                bool bSuccess = SteamUserStats.StoreStats();
                // If StoreStats returns false the flag stays true and the store is tried again
                // next frame, e.g. fail, fail, succeed clears it on the third frame.
                storeStats = !bSuccess;
            }

            // Fires on the frame O is pressed while Home is held down.
            if (Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.Home))
            {
                // reset stats and achievements
                SteamUserStats.ResetAllStats(true);
                // Requesting stats again leads to OnUserStatsReceived, which reloads each entry's
                // flag from the reset values.
                SteamUserStats.RequestCurrentStats();
            }
        }

        void EvaluateAchievements()
        {
            foreach (Achievement_t ach in m_Achievements)
            {
                if (ach.m_bAchieved)
                    continue;

                switch (ach.m_eAchievementID)
                {
                    default:
                        break;
                }
            }
        }

        //-----------------------------------------------------------------------------
        // Purpose: We have stats data from Steam. It is authoritative, so update
        //			our data with those results now.
        //-----------------------------------------------------------------------------
        void OnUserStatsReceived(UserStatsReceived_t pCallback)
        {
            // Callback results are ignored while the Steam manager is not initialized.
            if (!SteamManager.Initialized)
                return;

            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong) steamGameID == pCallback.m_nGameID)
            {
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    Debug.Log("Received stats and achievements from Steam\n");

                    statsValid = true;
                    foreach (Achievement_t ach in m_Achievements)
                    {
                        // GetAchievement writes straight into the entry's achieved flag; the
                        // return value says whether Steam knows the API name.
                        bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                        if (ret)
                        {
                            // Steam's display name and description replace the texts given in the
                            // table, so the hardcoded values only last until stats arrive.
                            ach.m_strName =
                                SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                            ach.m_strDescription =
                                SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                        }
                        else
                        {
                            // On failure the entry keeps its previous name and description.
                            Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " +
                                             ach.m_eAchievementID +
                                             "\nIs it registered in the Steam Partner site?");
                        }
                    }
                }
                else
                {
                    Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
                }
            }
        }

        /// <summary>
        /// Get the authenticated app.
        /// start steamworks
        /// </summary>
        IEnumerator Start()
        {
            instance = this;
            // Everything after this line runs one second after Start begins; until then
            // steamGameID keeps its default and no callbacks are registered.
            yield return new WaitForSeconds(1.0f);
            steamGameID = new CGameID(SteamUtils.GetAppID());
            
            userStatsRecieved = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            userAchievmentStored = Callback<UserAchievementStored_t>.Create(OnAchievmentStored);
        }
        
        private void OnAchievmentStored(UserAchievementStored_t callbackData)
        {
            if ((ulong) steamGameID == callbackData.m_nGameID)
            {
                // A maximum progress of zero marks a full unlock; otherwise the callback reports
                // progress toward the achievement as current and maximum values.
                if (callbackData.m_nMaxProgress == 0)
                {
                    Debug.Log("Achievment '" + callbackData.m_rgchAchievementName + "' unlocked!");
                }
                else
                {
                    Debug.Log("Achievment '" + callbackData.m_rgchAchievementName + "' progress callback, (" +
                              callbackData.m_nCurProgress + "," + callbackData.m_nMaxProgress + ")");
                }
            }
        }

        void OnGUI()
        {
        }

        /// <summary>
        /// Get instance of singleton
        /// </summary>
        public static AchievmentsController getInstance
        {
            // Returns null until some AchievmentsController has run Start.
            get { return instance; }
            private set { }
        }
    }
