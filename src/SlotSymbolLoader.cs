/*
 * Builds four lists of symbol materials (face, background, luck and win ratio) once per process
 * and hands them out through a lazily created singleton. The face and background lists are loaded
 * in the same order (joker, 7, watermelon, orange, lemon, plum, cherry), so one index picks the
 * same symbol in both. The luck and win-ratio lists take the first seven entries of arrays on
 * upgradeDataHelper. getMaterial picks a list by MatKind and indexes into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotSymbolLoader : SymbolLoader {

	public enum MatKind{
		NORMAL,
		BACKGROUND,
		LUCK,
		WINRATIO
	}

	protected List<Material> materialsBG;
	protected List<Material> materialsLuck;
	protected List<Material> materialsWinRatio;

	private static SlotSymbolLoader instance;

	private SlotSymbolLoader () {
		materialsBG = new List<Material>();
		materialsLuck = new List<Material>();
		materialsWinRatio = new List<Material>();

		string path;
		// Multiplying by 1.0f forces float division, because integer division would give 1 for
		// common screens. For example, 1024x768 gives 1.33 and loads the narrow set, while
		// 1920x1080 gives 1.78 and loads the wide set. The check runs only once, when the
		// singleton is first built.
		if(Screen.width*1.0f/Screen.height <1.5f){ //narrower
			path = "Symbols/narrow/";
		}
		else{ //wider
			path = "Symbols/wide/";
		}

		// The add order fixes each symbol's index, so it must match the background order below.
		AddMaterialFront(path + "joker");
		AddMaterialFront(path + "7");
		AddMaterialFront(path + "watermelon");
		AddMaterialFront(path + "orange");
		AddMaterialFront(path + "lemon");
		AddMaterialFront(path + "plum");
		AddMaterialFront(path + "cherry");

		// Backgrounds go through the base CreateMaterial rather than CreateMaterialFront.
		AddMateriaToBG("Symbols/background/jokerbg");
		AddMateriaToBG("Symbols/background/7bg");
		AddMateriaToBG("Symbols/background/watermelonbg");
		AddMateriaToBG("Symbols/background/orangebg");
		AddMateriaToBG("Symbols/background/lemonbg");
		AddMateriaToBG("Symbols/background/plumbg");
		AddMateriaToBG("Symbols/background/cherrybg");

		//ADD luck class background image
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[0])); //joker
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[1])); //7
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[2])); //watermelon
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[3])); //orange
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[4])); //lemon
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[5])); //plum
		materialsLuck.Add(CreateMaterialFront(upgradeDataHelper.fruitProbImage[6])); //cherry

		//ADD win ratio class background symbol
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[0]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[1]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[2]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[3]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[4]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[5]));
		materialsWinRatio.Add(CreateMaterialFront(upgradeDataHelper.fruitwinImage[6]));
	}

	public static SlotSymbolLoader Instance {
		get {
			// The constructor is private, so this getter is the only way to create the loader.
			if(instance == null){
				instance = new SlotSymbolLoader();
			}
			return instance;
		}
	}

	private void AddMateriaToBG(string textureName){
		materialsBG.Add(CreateMaterial(textureName));
	}

	private void AddMaterialFront (string textureName) {
		materials.Add(CreateMaterialFront(textureName));
	}

	private Material CreateMaterialFront (string name) {
		// Every face material is tinted mid-grey with full alpha.
		Material mat = new Material(Shader.Find("MyUnlitTransparent"));
		Texture tex = Resources.Load("graphics/" + name) as Texture; 
		mat.mainTexture = tex;
		mat.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		return mat;
	}

	/// <summary>
	/// For the background, luck and win-ratio kinds, any index outside 0..Count-1 returns null.
	/// With seven entries, 7 and -1 both give null.
	/// </summary>
	public Material getMaterial(int matnum, MatKind kind){

		switch(kind){
		case MatKind.NORMAL:
			// NORMAL goes to the base single-argument overload.
			return getMaterial(matnum);	
		case MatKind.BACKGROUND:
			if (matnum<0 || matnum>materialsBG.Count-1){
				return null;
			}
			else{
				return materialsBG [matnum];
			}
		case MatKind.LUCK:
			if (matnum<0 || matnum>materialsLuck.Count-1){
				return null;
			}
			else{
				return materialsLuck [matnum];
			}
		case MatKind.WINRATIO:
			if (matnum<0 || matnum>materialsWinRatio.Count-1){
				return null;
			}
			else{
				return materialsWinRatio [matnum];
			}
		default:
			return null;
		}
	}
}
