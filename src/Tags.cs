/*
 * Defines string constants for panels, a coin layer and NPCs; each value matches its name.
 */
using UnityEngine;

public class Tags
{
    #region public static var

    public const string LevelPanel = "LevelPanel";
    public const string GamePanel = "GamePanel";
    public const string CoinLayer = "CoinLayer";

    public const string NPC = "NPC"; //npc
    #endregion
}
