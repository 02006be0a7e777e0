/*
 * Scrolls a long list with a small pool of row objects: Start clones the content template into
 * makeListTimes rows stacked contentSpaceH apart and hands them to listContentMane. Update turns
 * touch or mouse drags into movement of contentViewRT with decaying inertia and clamps it to the
 * list's range. When a row leaves the top or bottom it jumps to the other end of the pool and is
 * refilled through listContentMane.itemUpdate with the next or previous index. seigenTimes caps
 * the highest index shown, and itemTimes caps seigenTimes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScroll : MonoBehaviour {

	public MainGame mainGameC;

	public RectTransform maskRT;
	public ExtendsListContentMane listContentMane;
	public GameObject contentView;
	public RectTransform contentViewRT;
	private GameObject[] contentList;
	/// <summary>
	/// Per pool slot, the item index it last displayed; a slot hidden for being out of range keeps
	/// its old value.
	/// </summary>
	private int[] contentListID;
	/// <summary>
	/// Per pool slot, the index it was assigned even when out of range and hidden; setSeigenTime
	/// re-checks rows from it.
	/// </summary>
	private int[] realContentListID;
	public GameObject content;

	private float contentH;
	private float contentSpaceH;
	private float maskH;
	[HideInInspector]
	public int itemTimes;

	private int makeListTimes;

	private Vector3 mPosD= new Vector3();
	private bool[] tTouchOn;
	private Vector3[] tMousePos;

	public ButtonScriptEnter canvasBSEnter;
	private int scrollNum;
	private float tempCSRTLPosY;
	private int seigenTimes;
	private float titt;
	/// <summary>
	/// Static, so every UIScroll shares it; the canvas enter/exit callbacks and buttonUp/buttonDown
	/// set it, and drags start only while it is true.
	/// </summary>
	private static bool mouseOver;

	// Use this for initialization
	void Start () {
		tTouchOn = new bool[3];
		tMousePos = new Vector3[3];
		contentH = contentViewRT.rect.height;
		contentSpaceH = contentH + 20;

		canvasBSEnter.enter = new ButtonScriptEnter.enterFunc (buttonEnter);
		canvasBSEnter.exit = new ButtonScriptEnter.exitFunc (buttonExit);

		maskH = maskRT.rect.height;

		// Three extra rows beyond the visible count cover partially shown rows while recycling; a
		// 600 mask with 120 spacing gives 5+3 = 8 rows.
		makeListTimes = (int)(maskH / contentSpaceH) + 3;

		contentList = new GameObject[makeListTimes];
		contentListID = new int[makeListTimes];
		realContentListID = new int[makeListTimes];

		for (int i = 0; i < makeListTimes; i++) {
			GameObject c = Instantiate (content, Vector3.zero, Quaternion.identity);
			c.transform.SetParent (contentView.transform);
			c.transform.localPosition = new Vector3 (0, -i * contentSpaceH, 0);
			c.transform.localScale = Vector3.one;
			c.SetActive (false);
			contentList [i] =c;
		}

		Destroy (content);
		Vector3 contentPos = contentViewRT.localPosition;
		contentPos.y = -100;
		 contentViewRT.localPosition = contentPos;


		listContentMane.setContentList (contentList);
	}

	/// <summary>
	/// Indexes contentList, as does setItemTimes, so both need Start to have run first. Setting
	/// tempCSRTLPosY here makes the next Update see no movement and skip recycling.
	/// </summary>
	public void reset(){
		scrollNum = 0;
		Vector3 ctf = contentViewRT.localPosition;
		ctf.y = tempCSRTLPosY = -100;
		contentViewRT.localPosition = ctf;

		for (int i = 0; i < makeListTimes; i++) {
			contentList [i].transform.localPosition = new Vector3 (0, -i * contentSpaceH, 0);
		}
		setItemTimes (itemTimes);
	}

	public void setItemTimes (int t){
		// Row i gets index i, and after the loop scrollNum equals makeListTimes, one past the last
		// assigned index.
		seigenTimes = itemTimes =  t;
		scrollNum = 0;
		for (int i = 0; i < makeListTimes; i++) {
			contentUpdMax (contentList [i], i);
			scrollNum++;
		}
	}
	public void setSeigenTime(int t){
		// Rows keep their positions and assigned indices; each is only shown or hidden again
		// against the new cap.
		seigenTimes = t;
		if (seigenTimes > itemTimes) {
			seigenTimes = itemTimes;
		}
		for (int i = 0; i < makeListTimes; i++) {
			contentReUpdMax (contentList [i], i);
		}
	}
	//現在見れるのcounter[]取得
	public int[] getContentListID (){
		// Returns the internal array itself, so the caller sees later changes.
		return contentListID;
	}
	public int getContentIDFromListID (int i){
		return contentListID [i];
	}
	// Update is called once per frame
	void Update () {
		titt += Time.deltaTime;
		bool dragOn = false;
		float cm = 0;
		float cp = 0;

		//スクロール
		foreach (Touch t in Input.touches) {
			int i = t.fingerId;
			// Only fingerIds 0 to 2 fit the three-slot arrays; further fingers are ignored.
			if (i > 2) {
				continue;
			}
			Vector3 touchPos = t.position;
			if (t.phase == TouchPhase.Began) {
				if (mouseOver && mainGameC.bottomUIKyoukai_List (touchPos)) {
					tTouchOn [i] = true;
					tMousePos [i] = touchPos;
				}
			} else {
				if (tTouchOn[i]) {
					if (t.phase == TouchPhase.Ended) {
						tTouchOn [i] = false;
					} else {
						// Negated so dragging down gives a positive value. With several fingers,
						// cm keeps the largest positive and cp the most negative delta this frame,
						// each capped at contentH, and their sum is applied.
						Vector3 sabun = -(touchPos - tMousePos [i]);
						if (sabun.y > cm) {
							cm = sabun.y;
							if (cm > contentH) {
								cm = contentH;
							}
						}
						if (sabun.y < cp) {
							cp = sabun.y;
							if (cp < -contentH) {
								cp = -contentH;
							}
						}
						tMousePos [i] = touchPos;
						dragOn = true;
					}
				}
			}

		}

		//scroll
		if (Input.touchCount == 0) {
			if(Input.GetMouseButtonDown (0)){
				Vector3 mouse = Input.mousePosition;
				if (mouseOver && mainGameC.bottomUIKyoukai_List (mouse)) {
					tTouchOn [0] = true;
					tMousePos [0] = mouse;
				}
			} else if (Input.GetMouseButtonUp (0)) {
				tTouchOn [0] = false;
			}else {
				if (tTouchOn [0]) {
					Vector3 mouse = Input.mousePosition;
					Vector3 sabunW =  -(mouse-tMousePos[0]) ;
					cm = sabunW.y;
					if (cm > contentH) {
						cm = contentH;
					}
					tMousePos [0] = mouse;
					dragOn = true;
				}
			}

		}



		if (dragOn) {//長押しされているとき
			Vector3 f =contentViewRT.transform.position;
			f.y -=(cm+cp);
			 contentViewRT.transform.position = f;
			// Kept as velocity; once dragging stops it is still applied and loses 8*deltaTime of
			// itself each frame, about 13% at 60 fps.
			mPosD.y = cm+cp;
		} else {
			 contentViewRT.transform.position -= mPosD;
			mPosD.y -= mPosD.y * 8 * Time.deltaTime;
		}


		Vector3 testPos = contentViewRT.localPosition;
		if (tempCSRTLPosY == testPos.y) {
			return;
		}
		int catchUD = 0;
		// With seigenTimes 10, spacing 120, mask 600 and row 100 the upper limit is
		// 1200-600+100+20 = 720. The -100 lower limit is checked second, so it wins for a short
		// list.
		if (testPos.y > contentSpaceH * (seigenTimes) - maskH + contentH + 20) {
			testPos.y = contentSpaceH * (seigenTimes) - maskH+contentH+20;
			contentViewRT.localPosition = testPos;
		}
		if (testPos.y < -100) {
			testPos.y = -100;
			contentViewRT.localPosition = testPos;
		}
		if (tempCSRTLPosY < testPos.y) {
			catchUD = 1;
			//超えないように

			if (tempCSRTLPosY + contentSpaceH * 0.99f < testPos.y) {
				testPos.y = tempCSRTLPosY + contentSpaceH * 0.99f;
				contentViewRT.localPosition = testPos;
				//そもそも早すぎる
			}
		} else if (tempCSRTLPosY > testPos.y ) {
			catchUD = -1;
			if (tempCSRTLPosY - contentSpaceH * 0.99f > testPos.y) {
				testPos.y = tempCSRTLPosY - contentSpaceH * 0.99f;
				contentViewRT.localPosition = testPos;
				//そもそも早すぎる
			}
		}
		tempCSRTLPosY = testPos.y;
		if (catchUD != 0) {
			for (int i = 0; i < makeListTimes; i++) {
				Vector3 cpr = contentList [i].transform.localPosition + testPos;
				// A row past the top wraps down by the pool's total height and takes index
				// scrollNum before scrollNum advances.
				if (catchUD == 1 && cpr.y > contentH + 40) {
					contentList [i].transform.localPosition -= Vector3.up * contentSpaceH * makeListTimes;
					contentUpdMax (contentList [i], i);
					scrollNum++;
				} else if (catchUD == -1 && cpr.y < -contentSpaceH * (makeListTimes-1.1f)) {
					contentList [i].transform.localPosition += Vector3.up * contentSpaceH * makeListTimes;
					scrollNum--;
					contentUpdMin (contentList [i], i);
				}
			}
		}
	}
	private void contentUpdMin(GameObject content,int i){
		//指数が原点取りこぼしていたらdeactive
		if (scrollNum - makeListTimes >= 0) {
			if (!content.activeInHierarchy) {
				content.gameObject.SetActive (true);
			}
			contentListID [i] = scrollNum - makeListTimes;
			listContentMane.itemUpdate (content, i, scrollNum - makeListTimes);
		} else {
			content.gameObject.SetActive (false);
		}
		realContentListID [i] = scrollNum - makeListTimes;
	}
	private void contentUpdMax(GameObject content,int i){
		//指数がovershootしていたらdeactive
		if (scrollNum <= seigenTimes) {
			if (!content.activeInHierarchy) {
				content.gameObject.SetActive (true);
			}
			contentListID [i] = scrollNum;
			listContentMane.itemUpdate (content, i, scrollNum);
		} else {
			content.gameObject.SetActive (false);
		}
		realContentListID [i] = scrollNum;
	}
	private void contentReUpdMax(GameObject content,int i){
		//指数が原点取りこぼしていたらdeactive
		int scrNum = realContentListID [i];
		// Uses the stored index rather than scrollNum, so rows are re-evaluated in place.
		if (scrNum <= seigenTimes && scrNum >=0) {
			if (!content.activeInHierarchy) {
				content.gameObject.SetActive (true);
			}
			contentListID [i] = scrNum;
			listContentMane.itemUpdate (content, i, scrNum);
		} else {
			content.gameObject.SetActive (false);
		}

	}
	//ボタンのイベントと連携
	public void buttonEnter(int t){
		mouseOver = true;
	}
	public void buttonExit(int t){
		mouseOver = false;
	}
	public void buttonUp(){
		mouseOver = false;
	}
	public void buttonDown(){
		mouseOver = true;
	}
}
