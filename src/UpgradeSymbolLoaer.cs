/*
 * An upgrade-specific SymbolLoader with no members of its own, filled by UpgradesManager.
 */
using UnityEngine;

public class UpgradeSymbolLoaer : SymbolLoader {

}
