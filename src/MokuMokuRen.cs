/*
 * Makes an eye part blink at random intervals. A coroutine waits 0.1 to 1 s, plays the sprite
 * animation, draws a new wait and restarts itself. This continues until Stg3's
 * bMokumokurenSitirinSet becomes true.
 */
using UnityEngine;
using System.Collections;

public class MokuMokuRen : MonoBehaviour
{

    float fWaitSeconds;

    UISpriteAnimation uisaMokuMokuEye;

    Stg3 gcStg;

    void onDestroy()
    {
        uisaMokuMokuEye = null;
        fWaitSeconds = 0;
    }

    void Awake()
    {
        gcStg = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg3>();

        uisaMokuMokuEye = gameObject.GetComponent<UISpriteAnimation>();
        // Each instance draws its own first wait, so copies start blinking at different times.
        fWaitSeconds = Random.Range(0.1f, 1.0f);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("scMokuMokuRen");
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// もくもく連。瞬きさせる目のパーツ。
    /// </summary>
    /// <returns></returns>
    IEnumerator scMokuMokuRen()
    {


      // The flag is checked only at the start of each cycle, so a cycle already waiting still
      // blinks once.
      if (gcStg.bMokumokurenSitirinSet == false)
      {



            yield return new WaitForSeconds(fWaitSeconds);

            uisaMokuMokuEye.enabled = true;
            uisaMokuMokuEye.Play();

            fWaitSeconds = Random.Range(0.1f, 1.0f);

            // Restarting by name launches a fresh coroutine for every blink.
            StartCoroutine("scMokuMokuRen");
        }
    }

  

}
