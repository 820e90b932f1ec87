using UnityEngine;

/// <summary>
/// Collects the coins flown into it; the amount is kept in the game's prefs, so it survives
/// leaving the machine.
/// </summary>
public class BucketOfGold : CoinReceiver
{
	private string goldInBucketPrefsKey = "goldInBucket";
	private int goldInBucket;

	public BucketOfGold()
	{
		goldInBucket = SlotMachinePLayerPrefs.GetInt(goldInBucketPrefsKey, 0);
	}

	public bool ReceiveCoin(int coinValue, GameObject theCoin)
	{
		goldInBucket += coinValue;
		SlotMachinePLayerPrefs.SetInt(goldInBucketPrefsKey, goldInBucket);
		return true;
	}

	public int howMuchGoldInBucket()
	{
		return goldInBucket;
	}

	public bool BucketCanBeEmptied()
	{
		return goldInBucket > 0;
	}

	/// <summary>
	/// Returns the amount that was in the bucket and leaves it empty.
	/// </summary>
	public int EmptyBucket()
	{
		int amount = goldInBucket;
		goldInBucket = 0;
		SlotMachinePLayerPrefs.SetInt(goldInBucketPrefsKey, goldInBucket);
		return amount;
	}
}
