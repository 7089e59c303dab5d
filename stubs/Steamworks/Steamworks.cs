// Stand-in for Steamworks.NET and its SteamManager: achievements kept in memory, callbacks queued and delivered by SteamManager.Update.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SteamManager : MonoBehaviour {
	public static bool Initialized { get; private set; }
	/// <summary>
	/// Initialized becomes true in Awake without any check, unlike Steamworks.NET's SteamManager,
	/// which stays uninitialized when SteamAPI.Init fails.
	/// </summary>
	void Awake() { Initialized = true; }
	void Update() { Steamworks.SteamAPI.RunCallbacks(); }
}

namespace Steamworks {
	public enum EResult { k_EResultOK = 1 }

	public struct CGameID {
		public ulong m_GameID;
		public CGameID(ulong id) { m_GameID = id; }
		public static explicit operator ulong(CGameID id) => id.m_GameID;
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	static class SteamAPI {
		internal static List<object> queue = new List<object>();
		internal static List<(Type type, Action<object> run, object target)> handlers = new List<(Type, Action<object>, object)>();

		internal static void RunCallbacks() {
			object[] due = queue.ToArray();
			queue.Clear();
			// Handlers of destroyed objects are dropped, as their Callback would be collected.
			handlers.RemoveAll(h => h.target is UnityEngine.Object o && o == null);
			foreach (object data in due)
				foreach (var h in handlers.ToArray())
					if (h.type == data.GetType())
						try { h.run(data); } catch (Exception e) { Debug.LogException(e); }
		}
	}

	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);
		public static Callback<T> Create(DispatchDelegate func) {
			SteamAPI.handlers.Add((typeof(T), o => func((T)o), func.Target));
			return new Callback<T>();
		}
	}

	public static class SteamFriends {
		/// <summary>
		/// Returns the operating system's user name, where Steam returns the player's persona name.
		/// </summary>
		public static string GetPersonaName() => Environment.UserName;
	}

	public static class SteamUtils {
		public static uint GetAppID() {
			uint.TryParse(File.Exists("steam_appid.txt") ? File.ReadAllText("steam_appid.txt").Trim() : "", out uint id);
			return id;
		}
	}

	public static class SteamUserStats {
		static HashSet<string> achieved = new HashSet<string>();
		static List<string> unstored = new List<string>();

		public static bool SetAchievement(string pchName) {
			if (achieved.Add(pchName)) unstored.Add(pchName);
			return true;
		}

		public static bool StoreStats() {
			foreach (string name in unstored)
				SteamAPI.queue.Add(new UserAchievementStored_t { m_nGameID = SteamUtils.GetAppID(), m_rgchAchievementName = name });
			unstored.Clear();
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo) {
			if (bAchievementsToo) { achieved.Clear(); unstored.Clear(); }
			return true;
		}

		public static bool RequestCurrentStats() {
			SteamAPI.queue.Add(new UserStatsReceived_t { m_nGameID = SteamUtils.GetAppID(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			pbAchieved = achieved.Contains(pchName);
			return true;
		}

		/// <summary>
		/// Returns the API name itself for "name" and an empty string for any other key, where
		/// Steam returns localized display text.
		/// </summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey) => pchKey == "name" ? pchName : "";
	}
}
