/*
 * In Awake, scales this object on x and y by a factor for the platform: Android and iPhone players
 * have their own factors, and every other platform uses DefaultScale. The z scale stays at 1.
 */
using UnityEngine;

public class Tile_Setup : MonoBehaviour {
	
	public int TileCount = 8;
	public int TileTime = 60;
	public int TileHeart = 6;
	
	public float DefaultScale = 1;
	public float AndroidScale = 1;
	public float iOSScale = 1;

	void Awake () {
		switch (Application.platform)
		{
			case(RuntimePlatform.Android):
				gameObject.transform.localScale = new Vector3(AndroidScale, AndroidScale, 1);
				break;
			case(RuntimePlatform.IPhonePlayer):
				gameObject.transform.localScale = new Vector3(iOSScale, iOSScale, 1);
				break;
			default:
				gameObject.transform.localScale = new Vector3(DefaultScale, DefaultScale, 1);
				break;
		}
	}
}
