#:project ../src/CardsPlus.csproj
// Loads the plugin, seats three players and clicks the selectors of the given player IDs.
using CardsPlusPlugin;
using CardsPlusPlugin.Utils;
using UnityEngine;

new GameObject().AddComponent<CardsPlus>().Awake();
var pm = PlayerManager.instance = new PlayerManager();
for (int team = 0; team < 3; team++) {
    pm.AddPlayer(team, team == 0);
}
var prefab = new GameObject();
prefab.AddComponent<PlayerSelector>();
PlayerSelector.Instantiate(prefab, player => Console.WriteLine($"Selected player {player.playerID}"));
foreach (var id in args) {
    pm.GetPlayerWithID(int.Parse(id))?.GetComponentInChildren<PlayerSelector>()?.OnMouseDown();
}
