/*
 * Holds a named set of textures assigned in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class Icons : MonoBehaviour
{
	public string IconSetName;
	public Texture[] IconTextures;
}
