/*
 * Finishes a fade-out by removing the objects tagged SceneFadeOut; unlike the fade-in, it loads no
 * scene, so the current scene stays open after the call.
 */
using UnityEngine;
using MyLibrary;

//==============================================================================
// Å®´ÉÍÕÏ¡¼ï¿½ï¿½[ï¿½ï¿½Õ²ï¿½ï¿½Äµï¿½MßÙ×Ï²ÎÙ«ï¿½ï¿½ï¿½´ï¿½ï¿½ï¿½
// ï¿½fï¿½Õ¥ï¿½ï¿½ï¿½ï¿½`ï¿½[ï¿½Ú¿¨¯ß¨´¥ï¿½Õ¥ß¤ï¿½ï¿½ï¿½ï¿½ï¿½ ï¿½Ï¶ï¿½ï¿½ï¿½ï¿½Ù´×¡
//==============================================================================

public class SceneFadeOut : MonoBehaviour {

	//=========================================================================
	// @@@@ ä¡Ä¡ä¡ ÛôÛ¼ï¿½â¡¼ï¿½[ï¿½ï¿½Õ²ï¿½ï¿½Ä¯Õ°ï¿½ï¿½ï¿½Ü²Ô­×¸ß¡ @@@@
	// ê²¯ï¿½ß¤ï¿½Ò¼ï¿½Ê¡`UIFade_in`í¦ï¿½ß¤ï¿½ï¿½æ¦ûÑ¦ï¿½Õ¥ß¤ï¿½ï¿½ï¿½ï¿½Û¸ß¡
	//=========================================================================
	public void endSceneFadeOut(){
		// Public and parameterless, so it can be called by name with SendMessage, as BtnMng does.
		MyMethod.setDestroyTag( "SceneFadeOut" );								// ï¿½Rï¿½ó½¬¿ßÌ¾ß»Ş¸ï¿½Ø­ß³ß²Ô­×¸ß¡
	}
}
