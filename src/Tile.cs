/*
 * Drives one game tile. Start takes the shared game object from GameBase.Inst and hides both glow
 * objects. tileMatch shows a score label and plays the match effects. tileFlipped either asks
 * GameBase to check a pair or plays the flip animation. tileFlipBack is a coroutine that turns the
 * tile back, makes it clickable again and clears it from GameBase's two selected slots.
 */
using System.Collections;
using UnityEngine;

public class Tile : MonoBehaviour {
	
	public bool UITile = false;
	public GameObject TileRoot;
	public GameObject TileBase;
	public GameObject TileFace;
	public GameObject TileGlowGood;
	public ParticleSystem TileGlowGoodFX;
	public GameObject TileGlowBad;
	public ParticleSystem TileGlowBadFX;
	public UILabel TileScoreLbl;
	
	[HideInInspector]
	public GameBase GBScript;
	
	void Start () {
		if(GameBase.Inst != null) {
			GBScript = GameBase.Inst;
		}
		
		if(TileGlowGood.activeSelf == true) {
			TileGlowGood.SetActive(false);
		}
		
		if(TileGlowBad.activeSelf == true) {
			TileGlowBad.SetActive(false);	
		}
	}
	
	public void tileMatch() {
		TileScoreLbl.gameObject.SetActive(true);
		// The label shows half of TileWorth times PlayerStarPower, rounded, after a '+'; for
		// example, 10 and 4 give "+20".
		TileScoreLbl.text = '+'+Mathf.RoundToInt((GBScript.TileWorth * GBScript.GMScript.PlayerStarPower) / 2).ToString();
		gameObject.animation.Play("Tile_Match");
		TileGlowGoodFX.Play();
	}
	
	public void tileFlipped() {
	
		if(!UITile){
			// Tiles are compared by object name, so the pair check runs only once both slots are
			// filled and this tile is not the first one picked.
			if(GBScript.TileOne != null && GBScript.TileTwo != null && gameObject.name != GBScript.TileOne.name) {
				GBScript.tileCheck();
			} else {
				animation.Play("Tile_Flipped");
			}
		}
	}
	
	public IEnumerator tileFlipBack() {	
		gameObject.animation.Play("Tile_FlipBack");
		TileGlowBadFX.Play();
		while(gameObject.animation.IsPlaying("Tile_FlipBack")) {
			yield return null;
		}
		
		// The collider comes back only after the flip-back animation ends, so the tile can't be
		// picked again while it is still turning.
		collider.enabled = true;
		if(GBScript.TileOne != null && GBScript.TileOne.name == gameObject.name) {
			GBScript.tileReset();
		}
		
		if(GBScript.TileTwo != null && GBScript.TileTwo.name == gameObject.name) {
			GBScript.tileReset();
		}
	}
	
	public void tileHide() {
		Destroy(gameObject);	
	}
}
