/*
 * Flashes the appearance effect by playing its alpha tween back and forth, driven by
 * gcGame.iYoukaiAppearFlushType. Each startTwa call swaps type 1 and 2 and plays in reverse or
 * forward. Type 3 replaces the tween with a one-second fade to transparent, sets the type to 0 and
 * destroys the object a second later. Any other type does nothing.
 */
using UnityEngine;
using System.Collections;

public class YoukaiAppearFlush : MonoBehaviour {

    GameMng gcGame;

    [SerializeField]
    TweenAlpha twaThis;

    void Awake() 
    {
        gcGame = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<GameMng>();
    }

    public void startTwa()
    {

        if (gcGame.iYoukaiAppearFlushType == 1)
        {
            // The shared type is switched before playing, so the next call plays the other
            // direction.
            gcGame.iYoukaiAppearFlushType = 2;
            twaThis.PlayReverse();
        }
        else if (gcGame.iYoukaiAppearFlushType == 2)
        {
            gcGame.iYoukaiAppearFlushType = 1;
            twaThis.PlayForward();

        }
        else if (gcGame.iYoukaiAppearFlushType == 3)
        {
            gcGame.iYoukaiAppearFlushType = 0;
            // Replaced rather than reused, so the fade starts with fresh settings and no earlier
            // hooks.
            Destroy(twaThis);
            twaThis = gameObject.AddComponent<TweenAlpha>();

            // Fades from the sprite's current alpha, so it continues from wherever the flash
            // stopped.
            twaThis.from = gameObject.GetComponent<UISprite>().color.a;
            twaThis.to = 0;

            twaThis.style = UITweener.Style.Once;
            twaThis.duration = 1.0f;
            twaThis.enabled = true;


            StartCoroutine("scFlushDestroy");


        }

    }

    IEnumerator scFlushDestroy()
    {
        // The wait equals the fade's one-second duration, so the object is destroyed once the fade
        // should be done.
        yield return new WaitForSeconds(1.0f);

        Destroy(gameObject);

    }
}
