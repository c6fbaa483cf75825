/*
 * Fits an NGUI root to the screen when the object wakes. It first copies the inspector settings
 * into the static Scalable fields, then sets the base size along the chosen orientation and forces
 * the other dimension to 1. In vertical mode it sets the UIRoot to Constrained scaling with a
 * computed manual height, then shifts the top and under elements. In horizontal mode it leaves the
 * UIRoot unchanged and shifts only the left and right elements. In both modes Scalable.getDiffPos
 * runs before any execAdjustPos call.
 */
using UnityEngine;
using MyNgui;


public class NGUIUtilScalableUIRoot : MonoBehaviour
{
	public bool bScalable;
	public Scalable.enumDirection E_Direction;
	public Scalable.enumWidthSize E_WidthSize;

	public int manualWidth = 640;
	public int manualHeight = 1;

	public GameObject[] goArrTopAdjust = new GameObject[0];
	public GameObject[] goArrUnderAdjust = new GameObject[0];
	public GameObject[] goArrLeftAdjust = new GameObject[0];
	public GameObject[] goArrRightAdjust = new GameObject[0];

	UIRoot gcUiRoot;
	Transform mTrans;

	void Awake ()
	{
		// Static state is set first so every Scalable call later in Awake sees this component's
		// settings.
		Scalable.bScalable = bScalable;
		Scalable.E_Direction = E_Direction;
		Scalable.E_WidthSize = E_WidthSize;

		gcUiRoot = GetComponent<UIRoot>();

		if(E_Direction == Scalable.enumDirection.Vertical)
		{
			manualHeight = 1;
			setSize(ref manualWidth);
		}
		else
		{
			manualWidth = 1;
			setSize(ref manualHeight);
		}

		if(Scalable.bScalable)
		{
			if(E_Direction == Scalable.enumDirection.Vertical)
			{
				if(gcUiRoot && manualWidth > 0 && manualHeight > 0)
				{
					int iH = manualHeight;
					// With manualHeight forced to 1, a 750x1334 screen and a width of 640 give
					// 1334*640/750 ≈ 1138.3, so iH becomes 1138; a ratio at or below 1 leaves iH
					// at 1.
					float fHWRate = ((float)Screen.height * (float)manualWidth) / ((float)Screen.width * (float)manualHeight);

					if(fHWRate > 1.0f)
						iH = (int)((float)(iH) * fHWRate);

					if(gcUiRoot.scalingStyle != UIRoot.Scaling.Constrained)
					{
						gcUiRoot.scalingStyle = UIRoot.Scaling.Constrained;
					}
					
					if(gcUiRoot.manualHeight != iH)
					{
						gcUiRoot.manualHeight = iH;
					}
					
					if(gcUiRoot.minimumHeight > 1)
					{
						gcUiRoot.minimumHeight = 1;
					}
					
					if(gcUiRoot.maximumHeight < int.MaxValue)
					{
						gcUiRoot.maximumHeight = int.MaxValue;
					}

					Scalable.getDiffPos();

					if(goArrTopAdjust.Length != 0)
					{
						for(int i=0; i<goArrTopAdjust.Length; ++i)
						{
							if(goArrTopAdjust[i] != null)
							{
								Scalable.execAdjustPos(goArrTopAdjust[i], "Top");
							}
						}
					}
					
					if(goArrUnderAdjust.Length != 0)
					{
						for(int i=0; i<goArrUnderAdjust.Length; ++i)
						{
							if(goArrUnderAdjust[i] != null)
							{
								Scalable.execAdjustPos(goArrUnderAdjust[i], "Under");
							}
						}
					}
				}
			}
			else if(E_Direction == Scalable.enumDirection.Horizontal)
			{
				// This branch needs no UIRoot and never changes its scaling.
				Scalable.getDiffPos();

				if(goArrLeftAdjust.Length != 0)
				{
					for(int i=0; i<goArrLeftAdjust.Length; ++i)
					{
						if(goArrLeftAdjust[i] != null)
						{
							Scalable.execAdjustPos(goArrLeftAdjust[i], "Left");
						}
					}
				}
				
				if(goArrRightAdjust.Length != 0)
				{
					for(int i=0; i<goArrRightAdjust.Length; ++i)
					{
						if(goArrRightAdjust[i] != null)
						{
							Scalable.execAdjustPos(goArrRightAdjust[i], "Right");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Enum values other than these two leave iTarget unchanged, so the inspector value is kept.
	/// </summary>
	void setSize(ref int iTarget)
	{
		switch(E_WidthSize)
		{
		case Scalable.enumWidthSize.Size640:
			iTarget = 640;
			break;
		case Scalable.enumWidthSize.Size1136:
			iTarget = 1136;
			break;
		}
	}
}
