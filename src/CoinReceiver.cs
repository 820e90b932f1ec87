using UnityEngine;

/// <summary>
/// Implemented by objects that collect coins.
/// </summary>
public interface CoinReceiver
{
	/**
	 * 
	 * @param coinValue
	 * @return true if the coin is destroyed
	 */
		bool ReceiveCoin (int coinValue, GameObject theCoin);
}
