/*
 * Close handler that passes false and 0 to AdsManager's rectangle view setting.
 */
using UnityEngine;

public class Ads_MediumRectangle : MonoBehaviour 
{
	public void Ads_MediumRectangleClose()
	{
		AdsManager.Instance.ImobileRectangleVIewSetting(false, 0);
	}
}
