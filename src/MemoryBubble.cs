/*
 * Floats a bubble upward in random hops using its TweenPosition. Awake picks a start X and places
 * the bubble at the bottom. Each finished hop calls onTwpBubble, which chains the next hop from
 * the last target, until a hop ends at or above fMaxYPos and the bubble is destroyed. Every
 * horizontal target stays within 60 units of the starting X, so sideways drift never accumulates.
 */
using UnityEngine;

public class MemoryBubble : MonoBehaviour {


    public TweenPosition twpSelf;

    //始点の座標
    int iStartXPos;

    float fMoveX;
    float fMoveY;

    //判定用
    private float fMinYPos = -415;
    /// <summary>
    /// Bubbles start at Y -415 and are destroyed once a hop ends at Y 345 or higher.
    /// </summary>
    private float fMaxYPos = 345;


    //始点座標の場合分け用
    int iStartMinXPos = -287;
    /// <summary>
    /// The integer Random.Range excludes its max, hence the +1 below to include 287.
    /// </summary>
    int iStartMaxXPos = 287;

	// Use this for initialization
	void Awake () {




        //最初に始点の座標だけランダム
        ///////////////////////////////////////////////////////
        ///Xは-287以上287以下
        ///Yは固定
        ///////////////////////////////////////////////////////
        iStartXPos = Random.Range(iStartMinXPos, iStartMaxXPos + 1);

        //1回目の設定は始点座標と終了座標で決まる
        gameObject.transform.localPosition = new Vector3(iStartXPos, fMinYPos);

        twpSelf.from = new Vector3(iStartXPos, fMinYPos, 0);

        //終了座標もランダム
        //始点のX座標の前後60ピクセル以内
        fMoveX = Random.Range(iStartXPos - 60f, iStartXPos + 60f);
        // The first rise may be anywhere from 0 to 200, so the first hop can be nearly flat.
        fMoveY = Random.Range(gameObject.transform.localPosition.y, gameObject.transform.localPosition.y + 200);

        twpSelf.to = new Vector3(fMoveX, fMoveY, 0);


        //判定用
        twpSelf.duration = MyLibrary.MyMethod.getTwpDurationTime(twpSelf.from.x,twpSelf.to.x,twpSelf.from.y,twpSelf.to.y, 0.001f);

        twpSelf.enabled = true;


        // Sets up the chain: each finished hop plans the next one in onTwpBubble.
        EventDelegate.Set(twpSelf.onFinished, onTwpBubble);


      

	
	}

    public void onTwpBubble()
    { 
        //一番上（ゲームのアクティブの高さ）までたどり着いたら消す
        if (gameObject.transform.localPosition.y >= fMaxYPos)
        {
            Destroy(gameObject);
            return;
        }

        twpSelf.enabled = false;

        //終了座標を始点座標にして、次の終了座標を作る ループ用
        gameObject.transform.localPosition = twpSelf.to;
        twpSelf.from = twpSelf.to;
        //終了座標もランダム
        //始点のX座標の前後60ピクセル以内
        fMoveX = Random.Range(iStartXPos - 60f, iStartXPos + 60f);
        // Later hops rise by at least 20. From -415, at most 38 such hops pass 345.
        fMoveY = Random.Range(gameObject.transform.localPosition.y+20, gameObject.transform.localPosition.y + 200);

        twpSelf.to = new Vector3(fMoveX, fMoveY);


        //判定用
        twpSelf.duration = MyLibrary.MyMethod.getTwpDurationTime(twpSelf.from.x,twpSelf.to.x,twpSelf.from.y,twpSelf.to.y, 0.001f);


        // Rewinds so the tween plays from the new from value.
        twpSelf.ResetToBeginning();
        twpSelf.enabled = true;

        EventDelegate.Set(twpSelf.onFinished, onTwpBubble);
    }
	
}
