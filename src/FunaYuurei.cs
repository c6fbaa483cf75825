/*
 * Animates the boat ghost by flipping its body and ladle sprites between two frames, driven from
 * Update by state on the Stg5 scene manager. iFunaYuureiState picks the flip interval: 1.5 s for
 * state 1, 0.2 s for state 3 and 0.5 s otherwise. It also decides whether the sweat child shows.
 * iFunaYuureiHisyaku 2 hides the ladle child and switches to another sound. bFunaYuureiStop
 * freezes everything, and bFunaYuureiKill silences the sounds.
 */
using UnityEngine;

public class FunaYuurei : MonoBehaviour
{
    AudioMng gcAudio;

    /// <summary>
    /// 船幽霊
    /// </summary>
    public UISprite uisBody;


    /// <summary>
    /// ひしゃく
    /// </summary>
    public UISprite uisHisyaku;

    /// <summary>
    /// あせ
    /// </summary>
    public GameObject goSweat;


    Stg5 gcStg;


    void Awake()
    {
        gcAudio = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<AudioMng>();
        gcStg = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg5>();
    }

    /// <summary>
    /// Current frame. Frame 1 shows bg5_funa1 and flips to 2 on the next tick; frame 2 flips back
    /// to 1.
    /// </summary>
    int iSpriteState = 1;

    float fSpriteSpeed;

    float fSpeedLate = 1.5f;
    float fSpeedFast = 0.5f;
    float fSpeedSuperFast = 0.2f;


    /// <summary>
    /// Seconds accumulated since the last frame flip.
    /// </summary>
    float fJudgeTime;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        if (!gcStg.bFunaYuureiStop)
        {

            if (gcStg.iFunaYuureiState == 1)
            {
                fSpriteSpeed = fSpeedLate;
                gameObject.transform.FindChild("Sweat").gameObject.SetActive(false);
            }
            else if (gcStg.iFunaYuureiState == 3)
            {
                gameObject.transform.FindChild("Sweat").gameObject.SetActive(true);
                fSpriteSpeed = fSpeedSuperFast;
            }
            else
            {
                gameObject.transform.FindChild("Sweat").gameObject.SetActive(true);
                fSpriteSpeed = fSpeedFast;
            }


            //今あるひしゃくオブジェクトは水面に移行したときにオフにしている
            if (gcStg.iFunaYuureiHisyaku == 2)
            {
                gameObject.transform.FindChild("Hisyaku").gameObject.SetActive(false);
            }

            //速さを攻撃したときと一緒にする
            fJudgeTime += Time.deltaTime;
            // A flip happens only once the accumulated time reaches the interval; for example,
            // state 3 at 0.2 s flips about five times a second. Resetting to 0 discards any
            // overshoot.
            if (fSpriteSpeed <= fJudgeTime)
            {
                fJudgeTime = 0;
            }
            else
            {
                return;
            }



            if (iSpriteState == 1)
            {
                iSpriteState = 2;



                // Sound plays only on the flip from frame 1 to 2, so once per full two-frame
                // cycle.
                if (!gcStg.bFunaYuureiKill)
                {
                    if (gcStg.iFunaYuureiHisyaku == 2)
                    {
                        gcAudio.setOneShot("kachako");
                    }
                    else 
                    {

                        if (gcStg.iFunaYuureiState == 1)
                        {
                            gcAudio.setOneShot("mizu2");
                        }
                        else
                        {
                            gcAudio.setOneShot("mizu3");
                        }
                    }

                   
                }



                uisBody.spriteName = "bg5_funa2";

                // The ladle frames change only while iFunaYuureiHisyaku is 1; at 2 the ladle child
                // is hidden.
                if (gcStg.iFunaYuureiHisyaku == 1)
                {
                    uisHisyaku.spriteName = "bg5_funa4";
                }
            }
            else
            {
                iSpriteState = 1;

                uisBody.spriteName = "bg5_funa1";

                if (gcStg.iFunaYuureiHisyaku == 1)
                {
                    uisHisyaku.spriteName = "bg5_funa3";
                }
            }
        }




    }
}
