// Plain stand-in for the game, Unity, BepInEx and Jotunn: called members only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine {
    public class Object {
        public string name;
        /// <summary>
        /// Unity delays destruction until after the current update loop; this stub only calls a
        /// non-public OnDestroy at once and removes nothing.
        /// </summary>
        public static void Destroy(Object obj) => obj.Call("OnDestroy");
        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Object { }

    public class GameObject : Object {
        private List<MonoBehaviour> components = new();
        public GameObject(string name) { this.name = name; }
        /// <summary>
        /// Only Awake runs here; Unity also calls OnEnable right after Awake on an active object.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new() { var component = new T(); components.Add(component); component.Call("Awake"); return component; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }
}

public class Piece : MonoBehaviour {
    public enum UsageTagFlags { None, Restricted }
    public UsageTagFlags m_usage;
    public bool m_enabled;
    public string m_category;
}

public class PieceTable : UnityEngine.Object { public List<GameObject> m_pieces = new(); }

namespace BepInEx.Logging {
    public class ManualLogSource {
        public readonly List<string> Lines = new();
        public void LogInfo(object data) => Log("Info: " + data);
        public void LogWarning(object data) => Log("Warning: " + data);
        public void LogError(object data) => Log("Error: " + data);
        private void Log(string line) { Lines.Add(line); Console.WriteLine(line); }
    }
}

namespace BepInEx {
    public class BaseUnityPlugin : MonoBehaviour { public Logging.ManualLogSource Logger { get; } = new(); }

    public class BepInPlugin : Attribute { public BepInPlugin(string guid, string name, string version) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute {
        public enum DependencyFlags { HardDependency, SoftDependency }
        public BepInDependency(string guid, DependencyFlags flags = DependencyFlags.HardDependency) { }
    }
}

namespace Jotunn { public static class Main { public const string ModGuid = "com.jotunn.jotunn"; } }

namespace Jotunn.Managers {
    public class PrefabManager {
        public static PrefabManager Instance = new();
        public readonly List<GameObject> Prefabs = new();
        public GameObject GetPrefab(string name) => Prefabs.Find(prefab => prefab.name == name);
    }

    public class PieceManager {
        public static PieceManager Instance = new();
        public static event Action OnPiecesRegistered;
        public readonly List<PieceTable> PieceTables = new();
        public static void PiecesRegistered() => OnPiecesRegistered?.Invoke();
        public PieceTable GetPieceTable(string name) => PieceTables.Find(table => table.name == name);
        public void RegisterPieceInPieceTable(GameObject prefab, string pieceTable, string category) { prefab.GetComponent<Piece>().m_category = category; GetPieceTable(pieceTable).m_pieces.Add(prefab); }
    }
}
