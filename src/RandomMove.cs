/*
 * Retargets its TweenPosition to a random point inside the configured box each time setChangeVal
 * is called.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour {

    public TweenPosition twpSelf;


    public float fPosXMax;
    public float fPosXMin;

    public float fPosYMax;
    public float fPosYMin;

    public bool bDebug = false;

    void Awake() 
    {
    }

    public void setChangeVal() 
    {


        float fRandomX = Random.Range(fPosXMin, fPosXMax);
        float fRandomY = Random.Range(fPosYMin, fPosYMax);

        
        if (bDebug == true)
        {
            Debug.Log(gameObject.transform.localPosition);
        }

        // The new leg starts from the previous target, not from the object's current position.
        twpSelf.from = twpSelf.to;

        twpSelf.to = new Vector3(fRandomX,fRandomY,0);
        twpSelf.ResetToBeginning();
        // Rewinds first, so every call plays the new leg from its start.
        twpSelf.PlayForward();

    }


}
