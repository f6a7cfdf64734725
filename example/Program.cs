// The game's part: loads the plug-in and raises the event.
using Jotunn.Managers;
using UnityEngine;

// Registers an enchanting-table prefab, marked Restricted, in a Hammer table, adds the plug-in,
// raises the pieces-registered event, prints each hammer piece's state and then destroys the
// plug-in.
var table = new GameObject("piece_enchantingtable");
table.AddComponent<Piece>().m_usage = Piece.UsageTagFlags.Restricted;
PrefabManager.Instance.Prefabs.Add(table);
var hammer = new PieceTable { name = "Hammer", m_pieces = { table } };
PieceManager.Instance.PieceTables.Add(hammer);
var plugin = new GameObject("BepInEx").AddComponent<RtDEpicLootTableFix>();
PieceManager.PiecesRegistered();
foreach (var prefab in hammer.m_pieces) {
    var piece = prefab.GetComponent<Piece>();
    System.Console.WriteLine($"Hammer: {prefab.name}, {piece.m_category}, usage {piece.m_usage}, enabled {piece.m_enabled}");
}
// In the stub this only calls the plug-in's non-public OnDestroy.
Object.Destroy(plugin);
