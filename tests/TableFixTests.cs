/*
 * Checks the plug-in against the stubbed managers: each test rebuilds the manager singletons, puts
 * the enchanting table in the Hammer table, adds the plug-in and raises the pieces-registered
 * event, then inspects the logged lines and the piece; xUnit makes a new instance for each test
 * and calls Dispose after it.
 */
using System;
using Jotunn.Managers;
using UnityEngine;
using Xunit;

public class TableFixTests : IDisposable {
    private GameObject table = new("piece_enchantingtable");
    private PieceTable hammer = new() { name = "Hammer" };
    private Piece piece;
    private RtDEpicLootTableFix plugin;

    /// <summary>
    /// missing names one setup step to skip: the Piece component, the prefab registration, the
    /// Hammer table registration, or with "list" a null piece list.
    /// </summary>
    private void Load(string missing = null) {
        PrefabManager.Instance = new();
        PieceManager.Instance = new();
        if (missing != "piece") piece = table.AddComponent<Piece>();
        if (missing != "prefab") PrefabManager.Instance.Prefabs.Add(table);
        if (missing != "hammer") PieceManager.Instance.PieceTables.Add(hammer);
        hammer.m_pieces = missing == "list" ? null : new() { table };
        plugin = new GameObject("plugin").AddComponent<RtDEpicLootTableFix>();
        PieceManager.PiecesRegistered();
    }

    public void Dispose() => UnityEngine.Object.Destroy(plugin);

    [Fact]
    public void LoadsAndRestoresTheTable() {
        Load();
        Assert.StartsWith("Info: Loaded.", plugin.Logger.Lines[0]);
        Assert.StartsWith("Info: Restored", plugin.Logger.Lines[1]);
        Assert.Equal(new[] { table }, hammer.m_pieces);
        Assert.Equal(("Crafting", Piece.UsageTagFlags.None, true), (piece.m_category, piece.m_usage, piece.m_enabled));
    }

    [Fact]
    public void UnloadStopsListening() {
        Load();
        UnityEngine.Object.Destroy(plugin);
        PieceManager.PiecesRegistered();
        // Load logs two lines, Loaded and Restored; a third would mean the destroyed plug-in still
        // handled the event.
        Assert.Equal(2, plugin.Logger.Lines.Count);
    }

    [Theory]
    [InlineData("prefab", "Warning: Could not find")]
    [InlineData("piece", "Error: Prefab")]
    [InlineData("hammer", "Warning: Jotunn")]
    [InlineData("list", "Error: Could not restore")]
    public void MistakesAreLoggedAndChangeNothing(string missing, string message) {
        Load(missing);
        Assert.StartsWith(message, plugin.Logger.Lines[^1]);
        // When the Piece component was skipped, piece is still null and counts as not enabled.
        Assert.False(piece?.m_enabled ?? false);
    }
}
