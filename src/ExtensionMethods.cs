/*
 * Adds PlayerManager helpers that reach its non-public PlayerDiedAction field and GetPlayerWithID
 * method by name through reflection.
 */
using UnboundLib;
using UnityEngine;

namespace CardsPlusPlugin.Utils {
    public static class ExtensionMethods {
        public static void RemovePlayerDiedAction(this PlayerManager pm, System.Action<Player, int> listener) {
            // Delegate.Remove returns a new delegate, so the result must be written back into the
            // field.
            pm.SetFieldValue("PlayerDiedAction", System.Delegate.Remove((System.Action<Player, int>)pm.GetFieldValue("PlayerDiedAction"), listener));
        }

        public static Player GetPlayerWithID(this PlayerManager pm, int playerId) {
            return pm.InvokeMethod("GetPlayerWithID", playerId) as Player;
        }
    }
}
