/*
 * Runs the angry cat's exit. endAct1 starts a shake, and one second later the sprite fades out
 * with a sound. One second after the fade ends, setKijimunaKill is sent to the scene manager.
 */
using UnityEngine;
using System.Collections;

public class NekoAngry : MonoBehaviour {

    AudioMng gcAudio;
    void Awake()
    {
        gcAudio = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<AudioMng>();
    }
	
    /// <summary>
    /// uiAngryキャットロールのキラキラが終了
    /// </summary>
    public void endAct1()
    {
        TweenPosition twpThis = gameObject.GetComponent<TweenPosition>();
        // PingPong between +5 and -5 on X, 0.1 s per sweep. Nothing here stops it, so the shake
        // continues through the fade.
        twpThis.duration = 0.1f;
        twpThis.style = UITweener.Style.PingPong;
        twpThis.from = new Vector3(5, 0, 0);
        twpThis.to = new Vector3(-5, 0, 0);

        twpThis.PlayForward();

        StartCoroutine("scAngryNekoAlpha");

    }

    IEnumerator scAngryNekoAlpha()
    {
        yield return new WaitForSeconds(1.0f);

        gcAudio.playYoukaiFadeOutSE();
        TweenAlpha twaTmp = gameObject.GetComponent<TweenAlpha>();
        // When the fade finishes, endAngryNekoAlpha stops the sound and schedules the message.
        EventDelegate.Set(twaTmp.onFinished, endAngryNekoAlpha);
        twaTmp.enabled = true;
    
    }

    public void endAngryNekoAlpha()
    {
        gcAudio.stopYoukaiFadeOutSE(1f, true);
        StartCoroutine("endSendMethod");
    }

    IEnumerator endSendMethod()
    {
        yield return new WaitForSeconds(1.0f);

        GameObject goTarget = GameObject.FindGameObjectWithTag("SceneManager");
        // SendMessage invokes setKijimunaKill by name on the components of the tagged object.
        goTarget.SendMessage("setKijimunaKill");


    }




    
}
