/*
 * Makes a fire sprite flicker using the TweenScale on the same object, which Start caches.
 */
using UnityEngine;

//==============================================================================
// ï¿½Ï²ß¿ï¿½Þ¶ï¿½Ù½ï¿½Ù½
//==============================================================================
public class FireSway : MonoBehaviour {
	
	TweenScale twsThis;													// ï¿½ï¿½Þ¼Þ­Ü¼Ş­ï¿½ï¿½Ê§ï¿½Ù½
	
	//=========================================================================
	// @@@@ ï¿½Lï¿½æ¤¤ï¿½ï¿½ï¿½ï¿½ï¿½×¸ï¿½ @@@@
	//=========================================================================
	void Start () {														// ï¿½ï¿½Þ¼Þ­Ü¼Ş­ï¿½ï¿½Ê§ï¿½Ù½ï¿½Ô¡
		twsThis=this.gameObject.GetComponent<TweenScale>();
	}
	
	//=========================================================================
	// @@@@ ï¿½ï¿½Þ¼Þ­Ü¼Ş­ï¿½ï¿½Ê§ï¿½Ù½ï¿½Ô¡ @@@@
	//=========================================================================
	public void setFireSway(){
		twsThis.from=this.transform.localScale;
		// Exact check: from scale (1,1.1,1) the target is (1.2,0.9,1), wider and shorter; from
		// there x is 1.2, so the target goes back to (1,1.1,1), and repeated calls alternate
		// between the two shapes.
		if(this.transform.localScale.x==1){								// ï¿½Ì±ï¿½ï¿½ÏÈ¯ï¿½Ü¹âª«Ñ¦ß·ï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Öª
			twsThis.to=new Vector3(1.2f,0.9f,1);
		} else {
			twsThis.to=new Vector3(1,1.1f,1);
		}
		// Float Random.Range includes both ends, so each sway takes 0.6 to 1 second.
		twsThis.duration=Random.Range(0.6f,1f);							// ï¿½ï¿½Þ¼Þ­Ü¼Ş­ï¿½ï¿½Ê§ï¿½Ù½ï¿½ï¿½áª·ï¿½ï¿½Ì§ï¿½ï¿½
		// Rewinds so that Play starts from the new from value.
		twsThis.ResetToBeginning();
		twsThis.Play();
	}
}
