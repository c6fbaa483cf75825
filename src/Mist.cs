/*
 * A mist sprite that destroys itself through setMoveEnd and removes its tween and sprite
 * components on destroy.
 */
using UnityEngine;

/// <summary>
/// ST10 もや(法螺貝)
/// </summary>
public class Mist : MonoBehaviour
{


    void OnDestroy()
    {

        Destroy(GetComponent<TweenAlpha>());
        Destroy(GetComponent<TweenPosition>());
        Destroy(GetComponent<UISprite>());
     
    }


    public void setMoveEnd() 
    {
        Destroy(gameObject);
    }

}
