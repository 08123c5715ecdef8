// Stand-ins for the Unity engine, the game, Photon, BepInEx and UnboundLib.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine {
    public class Object {
        public static void Destroy(GameObject obj, float t = 0f) {
            if (t > 0) {
                System.Threading.Tasks.Task.Delay((int)(t * 1000)).ContinueWith(_ => Destroy(obj));
            } else {
                // Unity's Destroy removes the object at the end of the frame; this stub only
                // unlinks it from its parent's child list, at once.
                obj.parent?.children.Remove(obj);
            }
        }

        public static GameObject Instantiate(GameObject original, Transform parent) {
            var obj = new GameObject { parent = parent.gameObject };
            parent.gameObject.children.Add(obj);
            // Unity's Instantiate copies the whole hierarchy with deep copies of components; this
            // stub shallow-copies the original's components only, without its children.
            foreach (var component in original.components) {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = obj;
                obj.components.Add(clone);
            }
            return obj;
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        public bool activeInHierarchy = true;
        /// <summary>
        /// Unity returns the object's one Transform; this stub builds a new Transform on each
        /// access.
        /// </summary>
        public Transform transform => new Transform { gameObject = this };

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? gameObject.parent?.transform.GetComponentInParent<T>();
        /// <summary>
        /// Unity's GetComponentInChildren skips inactive objects by default; this stub ignores
        /// activeInHierarchy.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? gameObject.children.Select(c => c.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component { }
    public class MonoBehaviour : Component { }

    public class ParticleSystem : Component {
        public bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

public class Player : MonoBehaviour {
    public int playerID, teamID;
    public CharacterData data = new CharacterData();
}

public class CharacterData {
    public PhotonView view = new PhotonView();
}

public class PhotonView {
    public bool IsMine;
}

public class PlayerManager {
    public static PlayerManager instance;
    public List<Player> players = new List<Player>();
    private Action<Player, int> PlayerDiedAction;

    private Player GetPlayerWithID(int playerId) => players.FirstOrDefault(p => p.playerID == playerId);

    // Seats a player as the game does when one joins.
    public void AddPlayer(int teamID, bool isMine) {
        var player = new GameObject().AddComponent<Player>();
        player.playerID = players.Count;
        player.teamID = teamID;
        player.data.view.IsMine = isMine;
        players.Add(player);
    }
}

namespace BepInEx {
    public class BepInPlugin : Attribute {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BaseUnityPlugin : MonoBehaviour {
        public Configuration.ConfigFile Config = new Configuration.ConfigFile();
    }
}

namespace BepInEx.Configuration {
    public class ConfigFile {
        /// <summary>
        /// BepInEx reads a saved value from the config file and returns the same entry for a
        /// repeated key; this stub ignores section, key and description and always returns a new
        /// entry holding the default.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) => new ConfigEntry<T> { Value = defaultValue };
    }

    public class ConfigEntry<T> {
        public T Value { get; set; }
    }
}

namespace UnboundLib {
    public static class ExtensionMethods {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object GetFieldValue(this object obj, string name) => obj.GetType().GetField(name, Flags).GetValue(obj);
        public static void SetFieldValue(this object obj, string name, object value) => obj.GetType().GetField(name, Flags).SetValue(obj, value);
        public static object InvokeMethod(this object obj, string name, params object[] args) => obj.GetType().GetMethod(name, Flags).Invoke(obj, args);
    }
}
