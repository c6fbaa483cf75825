/*
 * Retargets its TweenScale to a random size inside the configured ranges each time setChangeVal is
 * called.
 */
using UnityEngine;

public class RandomScale : MonoBehaviour {

    public TweenScale twsSelf;


    public float fScaleXMax;
    public float fScaleXMin;

    public float fScaleYMax;
    public float fScaleYMin;

    public bool bDebug = false;




    public void setChangeVal()
    {
        twsSelf.ResetToBeginning();

        float fRandomX = Random.Range(fScaleXMin, fScaleXMax);
        float fRandomY = Random.Range(fScaleYMin, fScaleYMax);


        if (bDebug == true)
        {
            Debug.Log(gameObject.transform.localScale);
        }

        // Starts from the previous target scale rather than the current one. Z scale is fixed at
        // 1.
        twsSelf.from = twsSelf.to;

        twsSelf.to = new Vector3(fRandomX, fRandomY, 1);
        twsSelf.PlayForward();
    
    
    }
}
