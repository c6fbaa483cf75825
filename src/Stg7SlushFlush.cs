/*
 * Looks up the stage's Stg7 component once on Awake, then reports the flush effect's end to it
 * through twcEnd.
 */
using UnityEngine;

/*************
 * 
 * 　スラッシュや地面から発生し、味方を濡らしたかったエフェクトのスクリプト
 * エフェクトを流したいオブジェクトにアタッチ
 * 
 * *************/

public class Stg7SlushFlush : MonoBehaviour {

	//他クラス
	Stg7 gcStg;
	
	/*生成時*/
	private void Awake()
	{
		// Throws if no object carries the SceneManager tag.
		gcStg = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<Stg7>();
	}

	/*	アニメーション終了時 
	 * 	ステージに終了信号を送る*/
	public void twcEnd() 
	{
		gcStg.endSlashFlush();
	}
}
