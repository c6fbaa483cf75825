/*
 * Spawns bubbles without end. One second after Awake, genBubble instantiates a bubble under the
 * panel's Under node and reschedules itself every 0.05 s.
 */
using UnityEngine;

public class MemoryBubbleGen : MonoBehaviour {


    GameMng gcGame;

    GameObject goTmp = null;

	// Use this for initialization
	void Awake () {
	
	
        gcGame = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<GameMng>();


        Invoke("genBubble",1);
	}




    public void genBubble()
    {


        goTmp = MyLibrary.MyMethod.setInstantiate("Game/Memory/Bubble");

        MyLibrary.MyMethod.setParrent(ref goTmp,ref gcGame.goPanel1,"Under");

        // Range(1,11) yields 1 to 10, so 7 in 10 bubbles are half size; the rest keep the prefab's
        // scale.
        int iRandom = Random.Range(1,11);

        if (iRandom <= 7)
        {
            goTmp.transform.localScale = new Vector3(0.5f, 0.5f,1);
        }



        goTmp = null;

        Invoke("genBubble", 0.05f);
    }
}
