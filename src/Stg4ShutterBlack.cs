/*
 * Removes its own GameObject from the scene when endTwa is called.
 */
using UnityEngine;

public class Stg4ShutterBlack : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void endTwa()
    {
        // Unity defers the actual destruction until the end of the current frame.
        Destroy(gameObject);
    }
}
