/*
 * Routes achievement unlocks from game code to a platform back end, and the Steam class is the
 * only back end the manager calls. TrophyManager is a persistent MonoBehaviour that publishes
 * itself as the static instance. From a coroutine it runs the back end's Init and then Register,
 * and once both static flags are set it forwards Update each frame. UnlockTrophy range-checks an
 * index and passes it to Steam, which maps it to a name through a cached copy of the Inspector-set
 * Achievements array and unlocks it through Steamworks. The Editor, PS4 and XBoxOne classes expose
 * parallel static methods that only log, do nothing or return fixed values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TrophyManager
{
    public class TrophyManager : MonoBehaviour
    {
        public enum Platform
        {
            Editor,
            Steam,
            PS4,
            XBoxOne,
            All
        }

        /// <summary>
        /// Assigned in Initialize, so it is null until this component's Start has run;
        /// GetAchievements and the Steam name lookup both dereference it.
        /// </summary>
        public static TrophyManager instance;
        public static bool Debug = false;

        /// <summary>
        /// Static, so these flags outlive scene loads and are shared by every TrophyManager;
        /// UpdateTrophies forwards nothing until both are true.
        /// </summary>
        public static bool InitDone = false;
        public static bool RegisterDone = false;

        /// <summary>
        /// Achievement API names filled in the Inspector; an entry's position is the index that
        /// UnlockTrophy(int) takes.
        /// </summary>
        public string[] Achievements;
        public static string[] GetAchievements()
        {
            return instance.Achievements;
        }
     
        public void Start()
        {
            StartCoroutine(Initialize());
        }

        /// <summary>
        /// Setting instance before the first yield makes it visible to other scripts in the same
        /// frame. Init runs only after the first frame ends, and Register only after Init's flag is
        /// set. Each loop waits one second between attempts while its flag stays false, but Init
        /// and Register set their own flags, so each loop body runs once.
        /// </summary>
        IEnumerator Initialize()
        {
            instance = this;
            DontDestroy();

            yield return new WaitForEndOfFrame();

            while (!InitDone)
            {
                Init();
                if (!InitDone)
                {
                    yield return new WaitForSeconds(1);
                }
            }

            yield return new WaitForEndOfFrame();

            while (!RegisterDone)
            {
                Register();
                if (!RegisterDone)
                {
                    yield return new WaitForSeconds(1);
                }
            }
        }

        public void Update()
        {
            UpdateTrophies();
        }

        /// <summary>
        /// Keeps the manager alive across scene loads so Update keeps forwarding to the back end.
        /// </summary>
        private void DontDestroy()
        {
            if (this.gameObject != null) DontDestroyOnLoad(this.gameObject);
        }
        
        #region Platform

        #region Init
        private void Init()
        {
            TrophyManagerAddons.Steam.Init();

            // Set right after the call returns, whether or not SteamManager has finished
            // initialising.
            InitDone = true;
        }
        #endregion

        #region Register
        private void Register()
        {
            TrophyManagerAddons.Steam.Register();

            RegisterDone = true;
        }
        #endregion

        #region UpdateTrophies
        private void UpdateTrophies()
        {
            if (InitDone && RegisterDone)
            {
                TrophyManagerAddons.Steam.Update();
            }
        }
        #endregion

        #region UnlockTrophy
        /// <summary>
        /// Indices outside 0 to 20 are dropped silently; any other index goes to Steam with a
        /// controller value of 1.
        /// </summary>
        public static void UnlockTrophy(int TrophyIndex)
        {
            if (TrophyIndex < 0 || TrophyIndex > 20)
                return;

            int Controller = 1;

            if (Controller == -1)
                Controller = 0;

            TrophyManagerAddons.Steam.UnlockTrophy(TrophyIndex, Controller);
        }
        #endregion

        #endregion
    }
}

namespace TrophyManagerAddons
{
    #region Editor

    /// <summary>
    /// Has the same static method set as the other back ends, but each call only writes a line to
    /// the Unity console.
    /// </summary>
    public class Editor : MonoBehaviour
    {
        public static void Init()
        {
            UnityEngine.Debug.Log("TrophyManager/Editor: Init");
        }

        public static void Register()
        {
            UnityEngine.Debug.Log("TrophyManager/Editor: Register");
        }

        public static void Update()
        {

        }

        public static void UnlockTrophy(int TrophyID, int Player)
        {
            UnityEngine.Debug.Log("TrophyManager/Editor: UnlockTrophy: " + TrophyID + " Player: " + Player);
        }

        public static void UnlockTrophy(string TrophyName, int Player)
        {
            UnityEngine.Debug.Log("TrophyManager/Editor: UnlockTrophy: " + TrophyName + " Player: " + Player);
        }
    }

    #endregion

    #region PS4

    /// <summary>
    /// Every method here has an empty body or returns a constant: true, false or 0.
    /// </summary>
    public class PS4
    {
        public static void Init()
        {

        }

        static void InitialiseNpToolkit()
        {

        }

        public static void Update()
        {
            
        }

        public static void Register()
        {
            
        }

        public static void RegisterTrophyPack()
        {
            
        }

        public static void UnlockTrophy(int TrophyID, int Player = 1)
        {
            
        }

        public static bool GetTrophyPackTrophy(int ID)
        {
            return true;
        }

        static void RegisterTrophyPackForUser(int PlayerID)
        {
            
        }

        static bool TrophyPackIsRegistered(int PadID)
        {
            return false;
        }

        static int GetActivUser(int PlayerNumber = 1)
        {
            return 0;
        }

    }

    public class PS4Functions : MonoBehaviour
    {

    }

    #endregion

    #region Steam

    public class Steam
    {
        /// <summary>
        /// Per-session record of one achievement, holding its name and whether this run has already
        /// unlocked it.
        /// </summary>
        public struct AchievementsStatus
        {
            public string Name;
            public bool Unlocked;
        }

        private static bool SteamReady
        {
            get
            {
                Init();
                return SteamManager.Initialized;
            }
        }

        public static void Init()
        {
            UnityEngine.Debug.Log("Init: TrophyManagerAddons Steam");

            if (!SteamManager.Initialized)
            {
                // Adds a SteamManager component on a new GameObject when SteamManager is not yet
                // initialised.
                GameObject SteamManagerObject = new GameObject("SteamManager");
                SteamManagerObject.AddComponent<SteamManager>();
            }
        }

        public static void Register()
        {
            
        }

        public static void Update()
        {

        }

        /// <summary>
        /// Filled once from TrophyManager.instance.Achievements; the Unlocked flags live only in
        /// memory and reset each run.
        /// </summary>
        private static List<AchievementsStatus> Achievements = new List<AchievementsStatus>();

        /// <summary>
        /// Builds the list only while it is empty, copying names in array order so that a list
        /// index equals the Inspector index. It throws if instance is still null.
        /// </summary>
        private static void GetAchievements()
        {
            if (Achievements.Count == 0)
            {
                Achievements.Clear();

                for (int i = 0; i < TrophyManager.TrophyManager.instance.Achievements.Length; i++)
                {
                    AchievementsStatus Status;
                    Status = new AchievementsStatus();
                    Status.Name = TrophyManager.TrophyManager.instance.Achievements[i];

                   Achievements.Add(Status);
                    UnityEngine.Debug.Log("GetAchievements processed");
                }
            }
        }

        /// <summary>
        /// Finds the name's position in the cached list. "Trophy20" always resolves to position 19,
        /// even when no entry has that name. An unknown name leaves ID at -1, and nothing happens.
        /// </summary>
        public static void UnlockTrophy(string TrophyName, int Player = 1)
        {
            int ID = -1;

            GetAchievements();

            for (int i = 0; i < Achievements.Count; i++)
            {
                if (Achievements[i].Name == TrophyName)
                {
                    ID = i;
                    break;
                }
            }

            if (TrophyName == "Trophy20")
            {
                ID = 19;
            }

            if (ID >= 0 && ID < Achievements.Count)
            {
                // The entry is marked unlocked before Steam is called, so later calls for the same
                // name return early.
                if (!Achievements[ID].Unlocked)
                {
                    AchievementsStatus Status;
                    Status = new AchievementsStatus();
                    Status.Name = Achievements[ID].Name;
                    Status.Unlocked = true;

                    Achievements[ID] = Status;

                    // Requests the current user's stats, sets the achievement by its API name, and
                    // then StoreStats uploads the change; worked is only logged.
                    Steamworks.SteamUserStats.RequestUserStats(Steamworks.SteamUser.GetSteamID());
                    // Unlock the achievement.
                    bool worked = Steamworks.SteamUserStats.SetAchievement(TrophyName);
                    // Logs the API names that Steam reports for achievement indices 0 to 19.
                    for(uint i=0;i<20;i++) {
                        UnityEngine.Debug.Log(i+"="+Steamworks.SteamUserStats.GetAchievementName(i));
                    }
                    // Store the stat info in Steams.
                    Steamworks.SteamUserStats.StoreStats();
                    UnityEngine.Debug.Log("finished setting achievement: "+TrophyName+", worked = "+worked);
                }
            }

        }

        /// <summary>
        /// For index 19 it first unlocks "Trophy20" by name. Then any index below the list size
        /// whose entry is still locked is unlocked by the name stored there. Example: with 25
        /// names, index 3 unlocks Achievements[3], and index 30 does nothing.
        /// </summary>
        public static void UnlockTrophy(int TrophyID, int Player = 1)
        {
            GetAchievements();

            if (TrophyID == 19)
            {
                UnityEngine.Debug.Log("TrophyID is 19, getting...");
                UnlockTrophy("Trophy20", 1);
            }

            if (TrophyID < Achievements.Count)
            {
                if (!Achievements[TrophyID].Unlocked)
                {
                    UnlockTrophy(Achievements[TrophyID].Name, 1);
                }
            }
        }
    }

    #endregion

    #region XBoxOne

    /// <summary>
    /// Has the same method set as the other back ends plus progress getters and setters; every body
    /// is empty or returns 0.
    /// </summary>
    public class XBoxOne : MonoBehaviour
    {
        public static void Init()
        {

        }

        public static void Register()
        {
            
        }

        public static void Update()
        {
            
        }

        public static void UnlockTrophy(string TrophyName, int ControllerIndex)
        {

        }

        public static void UnlockTrophy(int TrophyID, int ControllerIndex)
        {
            
        }

        public static int GetProgressTrophy(string TrophyName, int ControllerIndex)
        {
            return 0;
        }

        public static void AddProgressTrophy(string TrophyName, int ControllerIndex, int AddProgress, int ProgressLimit)
        {

        }

        public static void AddProgressTrophy(string TrophyName, int ControllerIndex, float AddProgress, float ProgressLimit)
        {

        }

        public static void SetProgressTrophy(string TrophyName, int ControllerIndex, int Progress, int ProgressLimit)
        {

        }

        public static void SetProgressTrophy(string TrophyName, int ControllerIndex, float Progress, float ProgressLimit)
        {

        }
    }

    #endregion
}
