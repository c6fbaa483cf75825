// Stand-in for the NGUI library: UIPlaySound, which plays a clip when its object is clicked. There
// is no sound output here, so it only keeps the clip the game assigns (and its enabled flag).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
}
