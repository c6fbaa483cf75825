/*
 * Drives a wandering, pulsing flame. Start caches the tween components and then starts one random
 * move and one random resize. Each picks a target inside inspector-set ranges and starts from the
 * current value, so nothing jumps. The move's duration follows distance and fMoveSpeed, while the
 * resize takes a random 0.6 to 1 s. In the code here, each of setPos and setScale runs once, from
 * Start.
 */
using UnityEngine;

public class YoukaiAppearFire : MonoBehaviour
{

    /// <summary>
    /// 移動範囲と移動速度
    /// </summary>
    public float fMinPosX;
    public float fMaxPosX;

    public float fMinPosY;
    public float fMaxPosY;

    public float fMoveSpeed;


    /// <summary>
    /// サイズの設定数値
    /// </summary>
    public float fMinScaleX;
    public float fMaxScaleX;

    public float fMinScaleY;
    public float fMaxScaleY;


    //サイズの変更スピード
    public float fScaleSpeed;


    // Use this for initialization
    void Start()
    {
        twpThis = gameObject.GetComponent<TweenPosition>();
        twaThis = gameObject.GetComponent<TweenAlpha>();
        twsThis = gameObject.GetComponent<TweenScale>();


        setPos();
        setScale();

    }



    TweenPosition twpThis;
    TweenAlpha twaThis;
    TweenScale twsThis;



    //今の座標から、範囲内でランダムに移動する
    public void setPos()
    {
        // Starts from the current position so the flame continues smoothly from wherever it is.
        twpThis.from = transform.localPosition;

        float fRandomX = Random.Range(fMinPosX, fMaxPosX);
        float fRandomY = Random.Range(fMinPosY, fMaxPosY);

        twpThis.to = new Vector3(fRandomX, fRandomY, 0);

        // getTwpDurationTime gets both endpoints and fMoveSpeed, so longer moves can get longer
        // durations at the same speed setting.
        twpThis.duration = MyLibrary.MyMethod.getTwpDurationTime(transform.localPosition.x, fRandomX, transform.localPosition.y, fRandomY, fMoveSpeed);
        

        twpThis.ResetToBeginning();
        twpThis.PlayForward();


    }



    //今のサイズから、範囲内でランダムにサイズを変更する
    public void setScale()
    {
        twsThis.from = transform.localScale;

        float fRandomX = Random.Range(fMinScaleX, fMaxScaleX);
        float fRandomY = Random.Range(fMinScaleY, fMaxScaleY);

        // Only X and Y vary; Z scale stays at 1.
        twsThis.to = new Vector3(fRandomX, fRandomY, 1);

        twsThis.duration = Random.Range(0.6f, 1.0f);
        twsThis.ResetToBeginning();
        // Rewound first so the new from and to values apply from the start.
        twsThis.Play();
    }

}
