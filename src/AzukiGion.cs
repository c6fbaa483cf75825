using UnityEngine;

/// <summary>
/// ST12 小豆洗い(小豆)
/// </summary>
public class AzukiGion : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }




    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called when the alpha tween ends, removing the object.
    /// </summary>
    public void twaEndAzukiGion()
    {
        Destroy(gameObject);
    }
}
