/*
 * Builds the gallery screen from saved unlock states and swaps between the icon list and a single
 * detail view without changing scenes. Start takes the shared managers by tag, clears the saved
 * scene name, and starts the music and opening fade. It then creates one icon per unlocked entry.
 * setGalleryDetail and disGalleryDetail hide and restore the list around the detail object.
 */
using UnityEngine;

public class GalleryMng : MonoBehaviour
{
	private AdsManager		gcAds;
	private GameObject		goPanel;				// 一番下にあるやつ
	private AppMng			gcApp;					// AppMngへのリンク
	private PPMng			gcPP;					// PPマネージャーへのリンク
	private AudioMng		gcAudio;				// AudioMngへのリンク
	private GameObject		goTmp;					// GameObject用の一時入れ物
	[SerializeField] private GameObject		goIconParrent;			// ギャラリーアイコンを並べるところ
	[SerializeField] private GameObject		goTitle;				// ギャラリーというタイトル文字
	[SerializeField] private GameObject		goBackBtn;				// ギャラリーから戻る用のボタン
	[SerializeField] private string			strResPath;				// ギャラリーアイコンが格納されているパスの一部　これに"GalleryIcon"+ギャラリー番号を続けたやつがアイコンのパス
	[SerializeField] private string			strResDetailPath;		// ギャラリー詳細が格納されているパスの一部　これに"Detail"+ギャラリー番号がつづく
	

	void Start()
	{
		this.gcAds = GameObject.FindGameObjectWithTag("AdsMng").gameObject.GetComponent<AdsManager>();
		this.gcAds.ImobileIconVIewSetting(false, 0);
		this.gcAds.ImobileIconVIewSettingGameScene(false, 0);

		goTmp   = GameObject.FindGameObjectWithTag("AppManager");
		this.gcApp     = this.goTmp.GetComponent<AppMng>();				// GameObject検索する必要ないし
		this.gcPP      = this.goTmp.GetComponent<PPMng>();
		this.gcAudio   = this.gameObject.GetComponent<AudioMng>();		// スクリプトが自身だから　セルフで持ってきちゃいましょう
		this.goTmp = null;

		this.gcPP.setPPSceneName(string.Empty);					// シーン名のPPを事前に初期化しておく
		this.gcAudio.setBgm("gallery", 0.5f);
		
		this.goPanel = GameObject.Find("Panel");			// 暗転させたいので
		this.gcApp.genSceneStartFadeout(ref this.goPanel);			// フェードアウト
		
		this.setGalleryIcon();
	}
	
	public void setGalleryIcon()									// ギャラリーが開放済みなら、ギャラリーアイコンを生成する
	{
		// Entry i is unlocked when it holds "1". Example: index 2 creates strResPath +
		// "GalleryIcon3".
		for(int i = 0; i < this.gcPP.strArrGalleryState.Length; i++)
		{
			if(gcPP.strArrGalleryState[i] == "1")
			{
				this.goTmp = MyLibrary.MyMethod.setInstantiate(strResPath + "GalleryIcon" + (i + 1).ToString());
				MyLibrary.MyMethod.setParrent(ref goTmp, ref goIconParrent, "Under");
			}
		}
		this.goTmp = null;
	}
	
	public void setGalleryDetail(string[] strArrArg)		// 引数はギャラリー番号　アイコンを押下した時に発動するのでボタン式でアイコンをする
	{														// ギャラリーアイコン用Prefabにアタッチしたボタンが発動
		
		// Random.Range with ints excludes the upper bound, giving 1 to 100, so values up to 30
		// give a 30 percent chance.
		int		iRand = Random.Range(1, 101);
		
		if(iRand <= 30)
		{
			this.gcAds.setIntersAd();		// 3割の確率でインタースティシャル広告
		}

		// strArrArg[0] is the gallery number as text, e.g. "7" loads strResDetailPath + "Detail7".
		// goPanel is set in Start, so this must run after Start.
		this.goTmp = MyLibrary.MyMethod.setInstantiate(strResDetailPath + "Detail" + strArrArg[0]);
		MyLibrary.MyMethod.setParrent(ref this.goTmp, ref this.goPanel, "Under");
		
		this.goIconParrent.SetActive(false);				// 詳細表示中はアイコン一覧を隠す
		this.goTitle.SetActive(false);						// シーンの切り替えを行わないためにこの処理が必要となります
		this.goBackBtn.SetActive(false);
		
		this.goTmp = null;
	}
	
	public void disGalleryDetail()			// ギャラリー詳細に移ってから、解除するにはアイテムを押せば良い
	{
		MyLibrary.MyMethod.setDestroyTag("GalleryDetail");
		
		this.goIconParrent.SetActive(true);
		this.goTitle.SetActive(true);
		this.goBackBtn.SetActive(true);
	}
}
