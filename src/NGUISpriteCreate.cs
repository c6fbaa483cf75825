/*
 * On Awake, adds a UISprite at depth 10000 and a disabled trigger BoxCollider sized 1000 by 1500
 * to its GameObject, skipping each if already present.
 */
using UnityEngine;

public class NGUISpriteCreate : MonoBehaviour
{
	void Awake()
	{
		if (gameObject.GetComponent<UISprite>() == null) 
		{
			UISprite c = gameObject.AddComponent ("UISprite") as UISprite;
			c.depth = 10000;
			c = null;
		}

		if (gameObject.GetComponent<BoxCollider>() == null) 
		{
			BoxCollider col = gameObject.AddComponent ("BoxCollider") as BoxCollider;
			col.isTrigger = true;
			col.size = new Vector3 (1000, 1500, 0);
			col.enabled = false;
			col = null;
		}
	}
}
