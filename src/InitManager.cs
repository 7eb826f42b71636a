/*
 * Runs the startup sequence. It plays the branding intro clip and then the outro clip, waiting for
 * each to finish, and then starts loading through the UI_LoadingScreen on LoadingScreenObj. It
 * exposes itself as a static instance, and LoadShell keeps it alive while the Shell scene loads.
 */
using UnityEngine;
using System.Collections;

public class InitManager : MonoBehaviour
{
	private static InitManager _instance = null;
	public static InitManager Inst{get { return _instance; }}
	
	public GameObject BrandingObj;
	public GameObject LoadingScreenObj;
	
	void Awake()
	{
		// A later instance leaves the first one registered, but the later instance is not
		// destroyed.
		if (_instance != null) return;
		_instance = this;
	}
	
	void Start()
	{
		BrandingObj.SetActive(true);
		StartCoroutine(playIntro());
	}
	
	public IEnumerator playIntro()
	{
		BrandingObj.animation.Play("DRAREBEXLogo_Intro");
		
		while (BrandingObj.animation.IsPlaying("DRAREBEXLogo_Intro") == true)
		{
			yield return null;
		}
		
		BrandingObj.animation.Play("DRAREBEXLogo_Outtro");
		
		while (BrandingObj.animation.IsPlaying("DRAREBEXLogo_Outtro") == true)
		{
			yield return null;
		}
		
		UI_LoadingScreen LoadingScript = LoadingScreenObj.GetComponent<UI_LoadingScreen>();
		StartCoroutine(LoadingScript.startLoading());
	}
	
	public void LoadShell()
	{
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel("Shell");
	}
}
