/*
 * Finishes a fade-in: endSceneFadeIn removes the objects tagged SceneFadeIn and then loads the
 * scene named LoadScene.
 */
using UnityEngine;
using MyLibrary;

//==============================================================================
// Å®´ÉÍÕÏ¡¼ï¿½ï¿½[ï¿½ï¿½Õ²ï¿½ï¿½ÄµÆ
// ï¿½fï¿½Õ¥ï¿½ï¿½ï¿½ï¿½`ï¿½[ï¿½Ú¿¨¯ß¨´¥ï¿½Õ¥ß¤ï¿½ï¿½ï¿½ï¿½ï¿½ ï¿½Ï¶ï¿½ï¿½ï¿½ï¿½Ù´×¡
//==============================================================================

public class SceneFadeIn : MonoBehaviour {

	//=========================================================================
	// @@@@ ï¿½ı·Ş¸ï¿½Ø¡A`UIFade_out`ï¿½Eï¿½Ìº×»ß¦`ï¿½ï¿½ï¿½ß' @@@@
	// 		ê²¯ï¿½ß¤ï¿½Ò¼ï¿½Ê¡ï¿½Õ°ï¿½ï¿½ï¿½Ü²Ô­×¸ß¡
	//=========================================================================
	public void endSceneFadeIn(){
		MyMethod.setDestroyTag( "SceneFadeIn" );								// ï¿½Rï¿½ó½¬¿ßÌ¾ß»Ş¸ï¿½Ø­ß³ß²Ô­×¸ß¡
		// LoadLevel replaces the open scene, and LoadScene has to be included in the build
		// settings for the load to succeed.
		Application.LoadLevel( "LoadScene" );									// ï¿½ï¿½×¯ï¿½Õºï¿½ï¿½á¥í¦sSceneManagerPCï¿½Ì§Ú¯ß¹
	}
	
}
