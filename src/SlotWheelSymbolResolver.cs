using UnityEngine;

/// <summary>
/// The main machine's wheel materials: one per symbol on the wheel, then the left and right side
/// materials. A symbol raised by an applied luck bonus shows its LUCK material, one raised by an
/// applied fruit win-ratio bonus its WINRATIO material.
/// </summary>
public class SlotWheelSymbolResolver : WheelMeshSymbolResolver
{
	public int numberOfSections;
	public SlotSymbolLoader symbolLoader;
	public SlotMachineLogic slotMachineLogicRef;
	public int wheelNum;
	private Material[] materials;

	public Material[] GetMaterials()
	{
		if (materials == null) {
			materials = new Material[numberOfSections + 2];
		}
		int[] symbols = slotMachineLogicRef.getSymbolsForWheel(wheelNum);
		for (int i = 0; i < numberOfSections; i++) {
			materials[i] = symbolLoader.getMaterial(symbols[i], KindFor(symbols[i]));
		}
		materials[numberOfSections] = symbolLoader.getLeftSideMat();
		materials[numberOfSections + 1] = symbolLoader.getRightSideMat();
		return materials;
	}

	private SlotSymbolLoader.MatKind KindFor(int symbol)
	{
		SlotSymbolLoader.MatKind kind = SlotSymbolLoader.MatKind.NORMAL;
		foreach (Bonus bonus in slotMachineLogicRef.evaluatedBonuses) {
			if (bonus is FruitProbChanger && ((FruitProbChanger)bonus).FruitKind == symbol && ((FruitProbChanger)bonus).ProbMultiplier > 1) {
				kind = SlotSymbolLoader.MatKind.LUCK;
			} else if (bonus is FruitWinRatioChangerBonus && ((FruitWinRatioChangerBonus)bonus).FruitKind == symbol && ((FruitWinRatioChangerBonus)bonus).Multiplier > 1 && kind == SlotSymbolLoader.MatKind.NORMAL) {
				kind = SlotSymbolLoader.MatKind.WINRATIO;
			}
		}
		return kind;
	}
}
