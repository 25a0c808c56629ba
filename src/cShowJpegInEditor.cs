/*
 * Holds editor-assigned JPEG data, a texture, and its wrap and format settings, with no behaviour
 * of its own.
 */
using UnityEngine;

public class cShowJpegInEditor : MonoBehaviour {

	public TextAsset m_JpegFile;
	public Texture2D m_TextureFile;
	public TextureWrapMode m_TextureWrapMode;
	public TextureFormat m_TextureFormat;
}
