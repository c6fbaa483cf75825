/*
 * Moves a skull sprite to random points inside a fixed box, and switches to a short left-right
 * shake when the stage asks for one. Update polls two flags on the Stg7 scene manager.
 * bHeadMoveStart starts the wandering once, and binDokuroHeadShake starts the shake once. Each
 * wandering leg chains to the next: a finished tween calls setHeadMovePos, which retargets the
 * same tween. endDokuroShake clears the shake flag, rebuilds the tween, picks a speed from
 * iTakenokoTapNum and resumes wandering.
 */
using UnityEngine;

/// <summary>
/// 屏風のあや　ドクロ
/// </summary>

public class DokuroHead : MonoBehaviour
{

    Stg7 gcStg;
    AppMng gcApp;


    /// <summary>
    /// The wander box is in local coordinates. Targets are drawn uniformly from X -210..210 and Y
    /// -284..109.
    /// </summary>
    private float fMinY = -284;
    private float fMaxY = 109;

    private float fMinX = -210;
    private float fMaxX = 210;


    TweenPosition twpTmp;

    void Awake()
    {

        gcStg = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg7>();
        gcApp = GameObject.FindGameObjectWithTag("AppManager").GetComponent<AppMng>();
        twpTmp = gameObject.GetComponent<TweenPosition>();
 

    }


    //スピード
    private float fSpeed = 0.007F;

    // Update is called once per frame
    void Update()
    {
        //通常の移動
        if (gcStg.bHeadMoveStart && bStartEnd == false)
        {
            bStartEnd = true;
            // Hooking onFinished to setHeadMovePos makes every finished leg start the next one, so
            // the direct call below is needed only for the first leg.
            EventDelegate.Set(twpTmp.onFinished, setHeadMovePos);
            setHeadMovePos();
        }

        //ドクロ地震
        if (gcStg.binDokuroHeadShake && bInShake == false)
        {
            // bInShake stops setDokuroShake from re-running every frame while the stage flag stays
            // set. endDokuroShake clears both.
            bInShake = true;
            setDokuroShake();

        }
    }

    public void setHeadMovePos()
    {

        float fMoveTime;




        //数値を代入
        float fMoveX = Random.Range(fMinX, fMaxX);
        float fMoveY = Random.Range(fMinY, fMaxY);

        // The leg starts from the current position, so there is no jump when wandering resumes
        // after a shake.
        twpTmp.from = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
        twpTmp.to = new Vector3(fMoveX, fMoveY, 0);


        //何秒で到着するか

        fMoveTime = MyLibrary.MyMethod.getTwpDurationTime(gameObject.transform.localPosition.x, fMoveX, gameObject.transform.localPosition.y, fMoveY, fSpeed);
        // The duration is derived by getTwpDurationTime from both endpoints and fSpeed, so
        // setMoveSpeed changes the pace only through this value.
        twpTmp.duration = fMoveTime;


        // Rewinds the reused tween so that it plays from the new from value.
        twpTmp.ResetToBeginning();
        twpTmp.enabled = true;

    }


    /// <summary>
    /// ドクロ地震開始
    /// </summary>
    public void setDokuroShake()
    {
        // The wandering tween is destroyed rather than retargeted, which also drops its onFinished
        // hook. No wander leg can fire during the shake.
        Destroy(twpTmp);
        twpTmp = gameObject.AddComponent<TweenPosition>();
        twpTmp.from = new Vector3(gameObject.transform.localPosition.x - 5, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        twpTmp.to = new Vector3(gameObject.transform.localPosition.x + 5, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        twpTmp.duration = 0.05f;
        // PingPong moves between -5 and +5 on X around the current spot, 0.05 s per sweep, until
        // endDokuroShake replaces the component.
        twpTmp.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// ドクロ地震終了
    /// </summary>
    public void endDokuroShake()
    {
        gcStg.binDokuroHeadShake = false;
        bInShake = false;

        Destroy(twpTmp);

        twpTmp = gameObject.AddComponent<TweenPosition>();
        // A freshly added tween has no hooks, so the chain back to setHeadMovePos must be set
        // again here.
        EventDelegate.Set(twpTmp.onFinished, setHeadMovePos);

        // Must run before setHeadMovePos, because that method reads fSpeed for the duration.
        setMoveSpeed();

        setHeadMovePos();

    }



    private bool bInShake = false;
    private bool bStartEnd = false;

    /// <summary>
    /// 移動速度
    /// </summary>
    public void setMoveSpeed() 
    {

        // Tap counts 1 to 4 give fSpeed 0.004, 0.002, 0.001 and 0.0008, unless gcApp.bDebug forces
        // 0.007. A count of 5 keeps the current value, and any other count resets it to 0.007.
        switch (gcStg.iTakenokoTapNum)
        {
            case 1:
                if (gcApp.bDebug)
                {
                    fSpeed = 0.007f;
                }
                else 
                {
                    fSpeed = 0.004f;
                }
                break;

            case 2:
                if (gcApp.bDebug)
                {
                    fSpeed = 0.007f;
                }
                else
                {
                    fSpeed = 0.002f;
                }
                break;

            case 3:
                if (gcApp.bDebug)
                {
                    fSpeed = 0.007f;
                }
                else
                {
                    fSpeed = 0.001f;
                }
                break;

            case 4:
                if (gcApp.bDebug)
                {
                    fSpeed = 0.007f;
                }
                else
                {
                    fSpeed = 0.0008f;
                }
                break;

            case 5:
                break;

            default:
                fSpeed = 0.007f;
                break;
        }
    
    
    
    }



}
