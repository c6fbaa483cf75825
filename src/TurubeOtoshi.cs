/*
 * Runs the turube's fading defeat effect. setTurubeShake stops the Animator and starts the
 * position tween. After 0.5 s the color tween starts, and after 1.5 s more an alpha fade starts
 * with a sound. When the fade finishes, setTurubeKillEffectEnd is sent to the scene manager.
 */
using UnityEngine;
using System.Collections;

public class TurubeOtoshi : MonoBehaviour {

    AudioMng gcAudio;
    void Awake()
    {
        gcAudio = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<AudioMng>();

    }

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
    }


    public void setTurubeShake() 
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<TweenPosition>().enabled = true;

        StartCoroutine("scTurubeShake");

    }

    IEnumerator scTurubeShake()
    {
        yield return new WaitForSeconds(0.5f);

        GetComponent<TweenColor>().enabled = true;


        yield return new WaitForSeconds(1.5f);

        TweenAlpha twaTmp = gameObject.GetComponent<TweenAlpha>();
        twaTmp.enabled = true;
        gcAudio.setOneShot("fadeout");
        // The hook is set in the same frame the fade starts, so it is already in place when the
        // fade finishes.
        EventDelegate.Set(twaTmp.onFinished, endTurubeFinish);



    }

    /// <summary>
    /// つるべがだんだん消える演出の終了
    /// </summary>
    public void endTurubeFinish()
    {
        GameObject goTarget = GameObject.FindGameObjectWithTag("SceneManager");
        // SendMessage calls the method by name on the tagged scene manager object.
        goTarget.SendMessage("setTurubeKillEffectEnd");
    }
}
