/*
 * Puts clickable selector objects under the players a local player may target and reports which
 * one is clicked. Instantiate clears any earlier selectors, spawns the prefab under each eligible
 * player and records it in a static list shared by all instances. A click passes the parent player
 * to the caller's callback and then clears every selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CardsPlusPlugin.Utils {
    public class PlayerSelector : MonoBehaviour {
        public event Action<Player> OnPlayerClicked;
        /// <summary>
        /// Set to false by Remove so that a selector which is fading out ignores further clicks.
        /// </summary>
        private bool active = true;

        public void OnDisable() {
            Destroy(gameObject);
        }

        public void OnMouseDown() {
            if (!this.active) {
                return;
            }

            // Selectors are spawned as children of a player's transform, so the parent lookup
            // finds that player.
            Player playerClicked = GetComponentInParent<Player>();
            OnPlayerClicked?.Invoke(playerClicked);
        }

        private static List<PlayerSelector> selectors = new List<PlayerSelector>();
        private void Remove() {
            // Mark for deletion
            this.active = false;
            // Objects not active in the hierarchy are destroyed at once; active ones stop their
            // particles and are destroyed after five seconds.
            if (!this.gameObject.activeInHierarchy) {
                Destroy(this.gameObject);
                return;
            }
            // Remove
            var particleSystem = this.GetComponent<ParticleSystem>();
            particleSystem?.Stop();
            Destroy(this.gameObject, 5f);
        }

        public static void Clear() {
            for (int i = 0; i < PlayerSelector.selectors.Count; i++) {
                // Entries whose objects Unity has already destroyed compare equal to null and are
                // skipped.
                if (PlayerSelector.selectors[i] == null) {
                    continue;
                }
                PlayerSelector.selectors[i].Remove();
            }
            // Clear
            PlayerSelector.selectors.Clear();
        }

        /// <summary>
        /// Instantiates the selector prefab beneath
        /// each player that can be targeted.
        /// </summary>
        /// <param name="selectorPrefab">The selector prefab to spawn.</param>
        /// <param name="selectedCallback">Invoked with the clicked player.</param>
        public static void Instantiate(GameObject selectorPrefab, Action<Player> selectedCallback) {
            Clear();
            // With no local player this falls back to 0, so team 0 is excluded.
            int localTeamID = PlayerManager.instance.players.Where((Player p) => p.data.view.IsMine).Select((Player p) => p.teamID).FirstOrDefault();

            // Apply a selector to each player.
            foreach (var player in PlayerManager.instance.players) {
                // Self-targeting is a config toggle; when it is on, every player gets a selector,
                // including teammates.
                if (CardsPlus.allowSelfTargeting.Value || player.teamID != localTeamID) {
                    var newSelector = Instantiate(selectorPrefab, player.transform).GetComponent<PlayerSelector>();
                    newSelector.OnPlayerClicked += (Player target) => {
                        selectedCallback?.Invoke(target);

                        // Clearing after the callback removes all selectors, including the clicked
                        // one, so only one pick is made.
                        Clear();
                    };
                    PlayerSelector.selectors.Add(newSelector);
                }
            }
        }
    }
}
