// Stand-in for the NGUI library: UIRoot, the top of an NGUI hierarchy. It keeps the scaling
// settings the game writes (NGUIUtilScalableUIRoot); with no screen to fit, nothing reads them
// but the game and a test.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	// NGUI's defaults.
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
