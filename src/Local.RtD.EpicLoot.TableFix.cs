/*
 * Waits until the piece manager reports that all pieces are registered, then looks up the
 * enchanting table prefab and the Hammer piece table. If either is missing, or the prefab has no
 * Piece component, it logs and stops without changing anything. Otherwise it removes any existing
 * entry, clears the piece's usage flags, enables it and registers it again under Crafting.
 */
using System;
using BepInEx;
using Jotunn.Managers;
using UnityEngine;

/// <summary>
/// After piece registration, restores EpicLoot's Enchanting Table to the
/// Hammer build menu (Crafting category) with its usage restriction cleared.
/// </summary>
[BepInPlugin(PluginGuid, PluginName, PluginVersion)]
[BepInDependency(Jotunn.Main.ModGuid)]
[BepInDependency("randyknapp.mods.epicloot", BepInDependency.DependencyFlags.SoftDependency)]
public sealed class RtDEpicLootTableFix : BaseUnityPlugin {
    public const string PluginGuid = "local.rtd.epicloot.tablefix";
    public const string PluginName = "RtD + EpicLoot Enchanting Table Visibility Fix";
    public const string PluginVersion = "0.1.0";

    private const string EnchantingTablePrefab = "piece_enchantingtable";

    private void Awake() {
        // The handler runs after registration finishes, not here at load, so the prefab can be
        // looked up when it runs.
        PieceManager.OnPiecesRegistered += RestoreEnchantingTable;
        Logger.LogInfo("Loaded. Will check EpicLoot's Enchanting Table after piece registration.");
    }

    private void OnDestroy() {
        // Unsubscribing keeps the event from calling into this plugin after it is destroyed.
        PieceManager.OnPiecesRegistered -= RestoreEnchantingTable;
    }

    private void RestoreEnchantingTable() {
        // Any exception is logged here instead of propagating out of the event callback.
        try {
            var tablePrefab = PrefabManager.Instance.GetPrefab(EnchantingTablePrefab);

            if (tablePrefab == null) {
                Logger.LogWarning("Could not find 'piece_enchantingtable'. EpicLoot's table asset was not registered; this patch cannot recreate a missing asset. Check the EpicLoot load errors.");
                return;
            }

            var tablePiece = tablePrefab.GetComponent<Piece>();

            if (tablePiece == null) {
                Logger.LogError("Prefab 'piece_enchantingtable' has no Piece component; cannot add it to Hammer.");
                return;
            }

            var hammerTable = PieceManager.Instance.GetPieceTable("Hammer");

            if (hammerTable == null) {
                Logger.LogWarning("Jotunn could not find the Hammer PieceTable. The table was not changed.");
                return;
            }

            // Taking out an existing entry lets the registration below add the prefab fresh rather
            // than beside an existing entry.
            if (hammerTable.m_pieces.Contains(tablePrefab)) {
                hammerTable.m_pieces.Remove(tablePrefab);
            }

            // None clears every usage tag, so no tag restricts building it.
            tablePiece.m_usage = Piece.UsageTagFlags.None;
            tablePiece.m_enabled = true;

            PieceManager.Instance.RegisterPieceInPieceTable(tablePrefab, "Hammer", "Crafting");

            Logger.LogInfo("Restored EpicLoot's Enchanting Table to the Hammer build menu (Crafting category).");
        }
        catch (Exception exception) {
            Logger.LogError("Could not restore EpicLoot's Enchanting Table. " + exception);
        }
    }
}
