/*
 * Boots into a chosen scene. Unless DeleteOnLoad removes this component, it destroys duplicate
 * "_PlayScene" objects, keeps the first one across scene loads and loads Init or Game.
 */
using UnityEngine;

public class PlayScene : MonoBehaviour
{
	public enum SceneToPlay{Shell, Game}
	public bool DeleteOnLoad = false;
	public SceneToPlay SceneSelect;
	
	void Awake()
	{
		if (DeleteOnLoad == true)
		{
			DestroyImmediate(this);
			return;
		}
		
		GameObject Existing = GameObject.Find("_PlayScene");
		
		// The first object named _PlayScene survives, and any other copy destroys itself.
		if ((Existing != null) && (Existing != gameObject))
    {
			Destroy(gameObject);
			return;
		}
		
		switch (SceneSelect)
		{
		case SceneToPlay.Shell:
			DontDestroyOnLoad(gameObject);
			Application.LoadLevel("Init");
			break;
		case SceneToPlay.Game:
			DontDestroyOnLoad(gameObject);
			Application.LoadLevel("Game");
			break;
		}
	}	
}
