/*
 * Registers the plugin; Awake binds AllowSelfTargeting, default false, into the static entry,
 * which stays null until then.
 */
using BepInEx;
using BepInEx.Configuration;

namespace CardsPlusPlugin {
    [BepInPlugin("CardsPlusPlugin", "CardsPlus", "1.0.0")]
    public class CardsPlus : BaseUnityPlugin {
        public static ConfigEntry<bool> allowSelfTargeting;

        public void Awake() {
            allowSelfTargeting = Config.Bind("CardsPlus", "AllowSelfTargeting", false, "Lets cards target the local team.");
        }
    }
}
