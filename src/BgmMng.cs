/*
 * Keeps one music player alive across scenes by the BgmManager tag. It plays looping music at full
 * volume on a source attached to itself and replaces any previous source. An empty name given
 * while a track is playing stops playback.
 */
using UnityEngine;

public class BgmMng : MonoBehaviour
{
	[HideInInspector] public AudioSource	asBgm;

	void Awake()
	{
	    GameObject[] gos = GameObject.FindGameObjectsWithTag("BgmManager");
	    if(gos.Length > 1)
	    {
	        Destroy(this.gameObject);		// ボクが死ぬ
	        return;
	    }

		DontDestroyOnLoad(this.gameObject);	// BGM用のスクリプトが自身にないと　BGM毎に別々にしないといけなくなるので、自身にアタッチすることにした
	}

	public void setBgm(string strBgmName = "")				// これでBGM流す場合は一々nullにしないでOK　だが、アセットにBGMがない場合はエラー起こすのでどうぞ
	{
		
		if(asBgm)		// 前のBGMが鳴っている場合は止める
		{
			GameObject.Destroy(this.asBgm);
			this.asBgm = null;
			Resources.UnloadUnusedAssets();
			
			if(strBgmName == string.Empty)		// 引数指定がない場合はBGMを止めることとします
			{
				return;
			}
		}
		
		asBgm = base.gameObject.AddComponent<AudioSource>();			// 押した音がみんな自分について来ちゃうから無理矢理独立させないとまずいことになってた
		asBgm.clip = Resources.Load("Sounds/" + strBgmName) as AudioClip;
		asBgm.loop = true;
		asBgm.volume = 1.0f;
		asBgm.Play();
	}
}
