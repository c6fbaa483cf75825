/*
 * Computes one shared offset from the screen's aspect ratio and moves NGUI objects by it, so that
 * layouts line up across screen shapes. getDiffPos reads E_Direction and the screen size, rounds
 * the ratio to two decimals and stores the offset in the static fScalableDiffPos. execAdjustPos
 * then shifts an object by that amount relative to the edge it names. E_Direction must be set and
 * getDiffPos run before any adjustment; otherwise the offset keeps its last value, which is zero
 * at start.
 */
using UnityEngine;

namespace MyNgui {
    /// <summary> スクリーンサイズ変更時イベント </summary>
    public class Scalable : MonoBehaviour {
        /// <summary> サイズ変更時、一括で位置調整をするか否か </summary>
        public static bool bScalable;

        /// <summary> サイズ変更時の座標差 </summary>
        public static float fScalableDiffPos;

        /// <summary> 比較する大本の比率 </summary>
        public static float fJudgeScaleVertical = 0.56f;

        /// <summary> 縦判断用おおもと </summary>
        public static float fJudgeScaleDetailVertical = 0.5633188f;

        /// <summary> 比較する大本の比率 </summary>
        public static float fJudgeScaleHorizontal = 0.56f;

        /// <summary> 横判断用おおもと </summary>
        public static float fJudgeScaleDetailHorizontal = 0.5626535f;

        /// <summary> サイクル時の位置調整に使用する係数取得 ※縦向き </summary>
        public static float getScalableVerticalCoefficient(float fSplitRatio) {
            // 逆算の割合
            if (fSplitRatio == 0.67f) {
                // Exact float equality applies: only ratios rounded to 0.67, 0.75, 0.6, 0.62 or
                // 0.59 get their own coefficient, and any other value falls back to the 0.62 one.
                return 857.5318f;
            } else if (fSplitRatio == 0.75f) {
                return 756.23267f;
            } else if (fSplitRatio == 0.6f) {
                return 969.88245f;
            } else if (fSplitRatio == 0.62f) {
                return 916.0003f;
            } else if (fSplitRatio == 0.59f) {
                return 961.7992f;
            }else {
                return 916.0003f;
            }
        }

        /// <summary> サイクル時の位置調整に使用する係数取得 ※横向き </summary>
        public static float getScalableHorizontalCoefficient(float fSplitRatio) {
            // 逆算の割合
            if (fSplitRatio == 0.67f) {
                // Same lookup for landscape, with its own values and the same 0.62 fallback.
                return 846.04645f;
            } else if (fSplitRatio == 0.75f) {
                return 754.2636f;
            } else if (fSplitRatio == 0.6f) {
                return 930.6377f;
            } else if (fSplitRatio == 0.62f) {
                return 900.6692f;
            } else if (fSplitRatio == 0.59f) {
                return 955.51385f;
            } else {
                return 900.6692f;
            }
        }

        /// <summary> 画面回転サイズ変更時の位置調整 </summary>
        public static void getDiffPos() {
            // Portrait divides width by height, landscape height by width. Nothing is stored when
            // the rounded ratio equals 0.56 or the exact ratio is not above the detail threshold,
            // so the earlier fScalableDiffPos remains. For example, portrait 768×1024 gives 0.75,
            // which exceeds 0.5633188 by 0.1866812; times 756.23267 that is about 141.17. 720×1280
            // gives 0.5625, which rounds to 0.56 and is skipped.
            if (E_Direction == enumDirection.Vertical) {
                // ※ハードコーディング※
                float fScaleNum = (float)Screen.width / (float)Screen.height;
                float fDetailNum = (float)MyLibrary.MyMethod.ToHalfAdjust(fScaleNum, 2);
                if (fDetailNum != fJudgeScaleVertical) {
                    float fDivCalc;
                    if (fJudgeScaleDetailVertical < fScaleNum) {
                        // 比較の大本側から、サイズの違いをだす
                        fDivCalc = fScaleNum - fJudgeScaleDetailVertical;
                    } else {
                        // スマフォではないパターン
                        return;
                    }

                    // 係数取得
                    float fConstNum = getScalableVerticalCoefficient(fDetailNum);
                    // 計算値の位置調整
                    fScalableDiffPos = fDivCalc * fConstNum;
                }

            } else {
                // ※ハードコーディング※
                float fScaleNum = (float)Screen.height / (float)Screen.width;
                // Mirrors the portrait branch with the landscape thresholds and coefficients.
                float fDetailNum = (float)MyLibrary.MyMethod.ToHalfAdjust(fScaleNum, 2);
                if (fDetailNum != fJudgeScaleHorizontal) {
                    float fDivCalc;
                    if (fJudgeScaleDetailHorizontal < fScaleNum) {
                        // 比較の大本側から、サイズの違いをだす
                        fDivCalc = fScaleNum - fJudgeScaleDetailHorizontal;
                    } else {
                        // スマフォではないパターン
                        return;
                    }

                    // 係数取得
                    float fConstNum = getScalableHorizontalCoefficient(fDetailNum);
                    // 計算値の位置調整
                    fScalableDiffPos = fDivCalc * fConstNum;
                }
            }
        }

        public enum enumDirection : int {
            Vertical     = 0,
            Horizontal   = 1
        }
        /// <summary>
        /// Chooses the branch in getDiffPos; it defaults to Vertical, the zero value.
        /// </summary>
        public static enumDirection E_Direction;

        public enum enumWidthSize : int {
            Size640      = 0,
            Size1136     = 1
        }
        public static enumWidthSize E_WidthSize;

        /// <summary> スクリーンサイズ調整でのオブジェクトの位置取得 </summary>
        public static void execAdjustPos(GameObject goObj, string strAdjustType) {
            // ここで移動位置割り出し（移動の座標差取得とは別物）
            switch (strAdjustType) {
                // A positive offset moves Top objects down, Under objects up, Left objects right
                // and Right objects left, pulling each inward from its edge. z is always reset to
                // 0, and unknown types leave the object unchanged. This overload leaves
                // TweenPosition components alone.
                case ("Top") :                // 画面の上側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x,
                        goObj.transform.localPosition.y - fScalableDiffPos,
                        0f);
                    break;
                case ("Under") :              // 画面の下側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x,
                        goObj.transform.localPosition.y + fScalableDiffPos,
                        0f);
                    break;
                case ("Left") :                // 画面の左側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x + fScalableDiffPos,
                        goObj.transform.localPosition.y,
                        0f);
                    break;
                case ("Right") :               // 画面の右側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x - fScalableDiffPos,
                        goObj.transform.localPosition.y,
                        0f);
                    break;
            }//switch - end
        }
        /// <summary> スクリーンサイズ調整でのオブジェクトの位置取得 </summary>
        public static void execAdjustPos(ref GameObject goObj, string strAdjustType) {
            // ここで移動位置割り出し（移動の座標差取得とは別物）
            switch (strAdjustType) {
                // Unlike the other overload, Top and Under here also shift any TweenPosition's
                // from and to values by the same amount, so a tween does not move the object back
                // to unadjusted positions. Left and Right do not touch tweens.
                case ("Top") :                // 画面の上側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x,
                        goObj.transform.localPosition.y - fScalableDiffPos,
                        0f);
					// 開始位置をTween側でも調整
					TweenPosition tw = goObj.GetComponent<TweenPosition>();
					if(tw != null) {
						tw.from.y = tw.from.y - fScalableDiffPos;
						tw.to.y = tw.to.y - fScalableDiffPos;
					}
                    break;
                case ("Under") :              // 画面の下側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x,
                        goObj.transform.localPosition.y + fScalableDiffPos,
                        0f);
					// 開始位置をTween側でも調整
					tw = goObj.GetComponent<TweenPosition>();
					if(tw != null) {
						tw.from.y = tw.from.y + fScalableDiffPos;
						tw.to.y = tw.to.y + fScalableDiffPos;
					}
                    break;
                case ("Left") :                // 画面の左側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x + fScalableDiffPos,
                        goObj.transform.localPosition.y,
                        0f);
                    break;
                case ("Right") :               // 画面の右側に表示するObj
                    goObj.transform.localPosition = new Vector3(
                        goObj.transform.localPosition.x - fScalableDiffPos,
                        goObj.transform.localPosition.y,
                        0f);
                    break;
            }//switch - end
        }
    } //Scalableclass - end
} //namespace - end
