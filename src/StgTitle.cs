/*
 * Tells the scene manager the title ended, then destroys this object.
 */
using UnityEngine;

public class StgTitle : MonoBehaviour {
	public void setAlphaEnd()
	{
		GameObject.FindGameObjectWithTag ("SceneManager").SendMessage ("setTitleEndAct");
		Destroy (this.gameObject);
	}
}
