/*
 * Tests the player selectors and PlayerManager helpers against the stubbed engine. xUnit builds a
 * new instance for each test, so the constructor rebuilds the fixture each time. It seats three
 * players on teams 0 to 2, with only player 0 local. It also makes a prefab carrying a selector
 * and a particle system. Tests then spawn selectors through PlayerSelector.Instantiate and find
 * them among each player's children.
 */
#:package xunit.v3.mtp-off@4.0.3
#:project ../src/CardsPlus.csproj
using CardsPlusPlugin;
using CardsPlusPlugin.Utils;
using UnboundLib;
using UnityEngine;
using Xunit;

public class PluginTests {
    readonly GameObject prefab = new GameObject();
    /// <summary>
    /// Replacing the static instance for each test keeps players seated by earlier tests out of the
    /// list.
    /// </summary>
    readonly PlayerManager pm = PlayerManager.instance = new PlayerManager();

    public PluginTests() {
        // Rebinding resets the static allowSelfTargeting to false, undoing the true set in
        // Selectors.
        new GameObject().AddComponent<CardsPlus>().Awake();
        for (int team = 0; team < 3; team++) {
            pm.AddPlayer(team, team == 0);
        }
        prefab.AddComponent<PlayerSelector>();
        prefab.AddComponent<ParticleSystem>();
    }

    PlayerSelector SelectorOf(int id) => pm.players[id].GetComponentInChildren<PlayerSelector>();

    [Fact]
    public void Selectors() {
        PlayerSelector.Instantiate(prefab, null);
        // With self-targeting off, the local player 0 gets no selector, while player 1 does.
        Assert.Null(SelectorOf(0));
        Assert.NotNull(SelectorOf(1));
        CardsPlus.allowSelfTargeting.Value = true;
        PlayerSelector.Instantiate(prefab, null);
        // Player 0 now has a selector, and disabling it is expected to detach it.
        SelectorOf(0).OnDisable();
        Assert.Null(SelectorOf(0));
    }

    [Fact]
    public void ClicksAndClearing() {
        var clicked = new List<Player>();
        PlayerSelector.Instantiate(prefab, clicked.Add);
        SelectorOf(1).gameObject.activeInHierarchy = false;
        var selector = SelectorOf(2);
        // One click on player 2 should report only player 2, clear the inactive selector of player
        // 1, keep its own selector with its particles stopped, and make a second click report
        // nothing.
        selector.OnMouseDown();
        Assert.Same(pm.players[2], Assert.Single(clicked));
        Assert.Null(SelectorOf(1));
        Assert.Same(selector, SelectorOf(2));
        Assert.False(selector.GetComponent<ParticleSystem>().isPlaying);
        selector.OnMouseDown();
        Assert.Single(clicked);
    }

    [Fact]
    public void PlayerManagerHelpers() {
        Action<Player, int> listener = (player, cause) => { };
        // The listener is subscribed twice so the assertion can show that removal drops just one
        // copy.
        pm.SetFieldValue("PlayerDiedAction", listener + listener);
        pm.RemovePlayerDiedAction(listener);
        Assert.Single(((Action<Player, int>)pm.GetFieldValue("PlayerDiedAction")).GetInvocationList());
        Assert.Same(pm.players[1], pm.GetPlayerWithID(1));
        // An ID that no player has gives null.
        Assert.Null(pm.GetPlayerWithID(7));
    }
}
