/*
 * Places a shop button in its grid cell as ShopButtonLocator does, then shifts it by xOffset along
 * x and yOffset along z.
 */
using UnityEngine;

public class ShopButtonBestValueLocator : ShopButtonLocator {
	public float xOffset;
	public float yOffset;
	
	protected override void locate() {
		base.locate();
		gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x+xOffset,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z+yOffset);
	}
}
