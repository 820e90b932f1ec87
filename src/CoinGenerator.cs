using UnityEngine;

/// <summary>
/// A flying coin: GenerateCoinWithAnimAndValue makes a coin plane that flies from one point to
/// another and hands its value to a receiver on arrival.
/// </summary>
public class CoinGenerator : MonoBehaviour
{
	/// <summary>
	/// A coin's size in world units, before the size factor.
	/// </summary>
	private static float COIN_SIZE = 0.4f;
	private static Material coinMaterial;

	private Vector3 from;
	private Vector3 to;
	private float arcY;
	private float startTime;
	private float seconds;
	private int value;
	private CoinReceiver receiver;
	private bool arrived = false;

	/// <summary>
	/// The coin flies from `from` to `to` in `seconds`, its path bending through the height arcY,
	/// at `size` times a coin's size. On arrival the receiver (may be null) gets ReceiveCoin(value,
	/// coin); the coin is destroyed when that returns true or there is no receiver.
	/// </summary>
	public static void GenerateCoinWithAnimAndValue(Vector3 from, Vector3 to, float arcY, float seconds, int value, float size, CoinReceiver receiver)
	{
		if (coinMaterial == null) {
			coinMaterial = new Material(Shader.Find("MyUnlitTransparent"));
			coinMaterial.mainTexture = Resources.Load("graphics/coin/small-coin") as Texture;
		}
		GameObject coin = PlaneFactory.newPLane();
		coin.name = "Coin";
		coin.renderer.sharedMaterial = coinMaterial;
		coin.transform.localScale = new Vector3(COIN_SIZE * size, COIN_SIZE * size, 1);
		coin.transform.position = from;
		CoinGenerator flight = coin.AddComponent("CoinGenerator") as CoinGenerator;
		flight.from = from;
		flight.to = to;
		flight.arcY = arcY;
		flight.seconds = seconds;
		flight.value = value;
		flight.receiver = receiver;
		flight.startTime = Time.time;

	}

	void Update()
	{
		if (arrived) {
			return;
		}
		float t = seconds > 0 ? (Time.time - startTime) / seconds : 1;
		if (t >= 1) {
			transform.position = to;
			arrived = true;
			if (receiver == null || receiver.ReceiveCoin(value, gameObject)) {
				Destroy(gameObject);
			}
			return;
		}
		// A quadratic curve whose middle control point sits halfway across at the height arcY.
		float a = (1 - t) * (1 - t), b = 2 * t * (1 - t), c = t * t;
		transform.position = new Vector3(a * from.x + b * (from.x + to.x) / 2 + c * to.x,
		                                 a * from.y + b * arcY + c * to.y,
		                                 a * from.z + b * (from.z + to.z) / 2 + c * to.z);
	}
}
