using UnityEngine;

/// <summary>
/// The bonus machine's symbols: BonusManager fills it with one material per potential bonus, in the
/// order of its potential bonus list, so a symbol number is an index into that list.
/// </summary>
public class BonusSymbolLoader : SymbolLoader {

	private static BonusSymbolLoader instance;

	private BonusSymbolLoader () {
	}

	public static BonusSymbolLoader Instance {
		get {
			if(instance == null){
				instance = new BonusSymbolLoader();
			}
			return instance;
		}
	}
}
