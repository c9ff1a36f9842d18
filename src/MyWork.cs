/*
 * Gathers general helpers that game scripts can inherit by extending this MonoBehaviour. The
 * helpers cover text splitting and display width, random numbers, time and date checks, a paired
 * sort, raycasts, resource loading, file and PlayerPrefs storage, Rijndael encryption, WWW
 * requests, button listeners and maze generation. The protected key and IV fields are shared
 * state: setAngo32 replaces them, and savePrefAngo and loadPrefAngo read them through ango and
 * hukugo. wwwData is set by either www overload and read by wwwIsEnd, wwwIsError, wwwGetText and
 * wwwGetTexture, so one of the www overloads must run before any of those four is called. makeMero
 * seeds carving points on the border and hands them to the recursive makeMero_sub, which opens the
 * maze.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Net.NetworkInformation;

public class MyWork : MonoBehaviour
{
	/// <summary>
	/// Filled by memory(): useMemory is the managed heap in KB, and totalMemory is the system
	/// memory size in MB.
	/// </summary>
	private int useMemory = 0;
	private int totalMemory = 0;

	/// <summary>
	/// Null until www is first called; each later call replaces it, so the query methods always see
	/// the latest request.
	/// </summary>
	private WWW wwwData;
	/// <summary>
	/// Both flags are reset to false by www, and wwwEnd is also reset by wwwGetText and
	/// wwwGetTexture.
	/// </summary>
	private bool wwwEnd = false;
	private bool wwwError = false;

	// PrefAngo用グローバル変数
	protected string savePrefAngo_key = "YOUR_32_CHARACTER_PREF_KEY______";
	/// <summary>
	/// ango and hukugo use the UTF-8 bytes of these strings as key and IV; with the 256-bit block
	/// size the IV must encode to exactly 32 bytes, and the key must encode to a length Rijndael
	/// accepts.
	/// </summary>
	protected string savePrefAngo_iv = "YOUR_32_CHARACTER_PREF_IV_______";

	/// <summary>
	/// Callback shapes for setButtonClick; the Int and Str forms receive a value captured when the
	/// listener is added.
	/// </summary>
	public delegate void ClickMethod();
	public delegate void ClickMethodInt(int x);
	public delegate void ClickMethodStr(string str);
	public delegate void ClickMethodGameObject(GameObject go);

	/// <summary>
	/// Static initializers read the screen size once, when the class is first used, so these values
	/// do not follow later resolution changes.
	/// </summary>
	public static int w = Screen.width;
	public static int h = Screen.height;

	//Directionごとの移動量
	public static class Dir{
		//下,左,上,右
		public static int x(Direction dir){
			int[] xx = {0,-1,0,1};
			// The enum value is used as the index, so the tables follow the DOWN, LEFT, UP, RIGHT
			// order; a value outside 0–3 throws IndexOutOfRangeException.
			return xx[(int)dir];
		}

		/// <summary>
		/// DOWN is +1 because grid rows grow downward; makeMero_sub keeps its own copy of the same
		/// offsets.
		/// </summary>
		public static int y(Direction dir){
			int[] yy = {1,0, -1,0};
			return yy[(int)dir];
		}

		public static int xUI(Direction dir){
			int[] xx = {0,-1,0,1};
			return xx[(int)dir];
		}
		
		/// <summary>
		/// The sign is flipped from y because UI coordinates grow upward, so DOWN gives -1.
		/// </summary>
		public static int yUI(Direction dir){
			int[] yy = {-1,0, 1,0};
			return yy[(int)dir];
		}
	}

	//下,左,上,右
	public enum Direction{
		/// <summary>
		/// These values double as array indices in Dir, so reordering them changes every movement
		/// offset.
		/// </summary>
		DOWN=0,
		LEFT=1,
		UP=2,
		RIGHT=3,
	};

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	}

	// メモリ状態の取得
	public void memory()
	{
		// 現在使用中のメモリ量を取得
		useMemory = (int)GC.GetTotalMemory(false) / 1024;
		// 使用可能上限メモリを取得
		totalMemory = SystemInfo.systemMemorySize;
		
		// 枠の箱
		GUI.Box(new Rect(0, 0, 100, 16), "");
		// メモリ残量
		GUI.Label(new Rect(0, 0, 200, 50),"メモリ" + useMemory + "K/" + totalMemory + "M");
	}

	//Log表示
	public void log(string text)
	{
		Debug.Log(text);
	}

	// split
	public string[] split(string str, string c)
	{
		// Only the first character of c is used as the separator, so split(text,"\n\r") splits on
		// '\n' alone and the Trim below removes the leftover '\r'; an empty c throws.
		string[] strs = str.Split(c[0]);
		
		for(int i=0;i<strs.GetLength(0);i++){
			strs[i] = strs[i].Trim();
		}

		return strs;
	}

	public string[] split2(string str,string sep)
	{
		string[] separator = { sep };
		// Empty pieces are dropped before trimming, so "a,,b" gives ["a","b"], but "a, ,b" gives
		// ["a","","b"] because the space-only piece becomes empty only after Trim.
		string[] strs = str.Split(separator,StringSplitOptions.RemoveEmptyEntries);

		for(int i=0;i<strs.GetLength(0);i++){
			strs[i] = strs[i].Trim();
		}

		return strs;
	}



	//文字列のバイト数
	public int lengthB(string stTarget)
	{
		int iCount = 0;

		// Counts display width: ASCII up to 0x7E (control characters included), the yen sign, the
		// overline and half-width katakana count 1, and everything else counts 2, so "aあ" gives 3.
		foreach(char c in stTarget.ToCharArray()){
			if(c <= 0x7E // ANK 
					|| c == 0xA5     // \ 
					|| c == 0x203E   //  ̄ 
					|| (c >= 0xFF61 && c <= 0xFF9F) // 半角カナ
					){
				iCount += 1;
			}else{
				iCount += 2;
			}
		}

		return iCount;
	}

	//数値を指定桁にする
	public string zero(int x,int keta)
	{
		// Pads with leading zeros up to keta characters, so zero(7,3) gives "007"; a value already
		// that long is returned unchanged.
		string r = string.Empty+x;

		for(int rl=r.Length;rl<keta;rl++){
			r = "0" + r;
		}

		return r;
	}


	//文字列カット
	public string strCut(string str,int num)
	{
		string r=string.Empty;

		for(int ii=0;ii<str.Length;ii++){
			string moji = str.Substring(ii,1);

			// Width is measured with lengthB, so strCut("aあb",2) returns "a": adding あ would make
			// 3, and the loop stops at the first character that doesn't fit.
			int moji2=lengthB(r)+lengthB(moji);
			
			if(moji2 <= num){
				r += moji;
			}else{
				break;
			}
		}

		return r;
	}

	//numごとに文字を分割
	public string[] splitNum(string str,int num)
	{
		ArrayList ar = new ArrayList();
		
		string str2 = str;
		
		// Cuts str into pieces of num characters: "abcdefg" with 3 gives "abc","def","g". If the
		// length is an exact multiple, the last pass adds an empty string ("abcdef" gives
		// "abc","def",""). num 0 throws DivideByZeroException.
		for(int i2=0;i2<(str.Length/num)+1;i2++){
			if(str2.Length >= num){
				ar.Add(str2.Substring(0,num));
				str2 = str2.Substring(num);
			}else{
				ar.Add(str2);
				break;
			}
		}
		
		string[] str3 = new string[ar.Count];
		
		for(int i3=0;i3<str3.GetLength(0);i3++){
			str3[i3] = (string) ar[i3];
		}
		
		return str3;
	}
	
	//numごとに文字を分割　英語用
	public string[] splitNumEnglish(string str,int num)
	{
		// Packs space-separated words greedily into lines of at most num characters, and every
		// line keeps a leading space. "ab cd ef" with num 5 gives " ab"," cd"," ef". If the first
		// word alone exceeds num, an empty string is added first.
		string[] ss = str.Split(' ');
		ArrayList ar = new ArrayList();
		string sss = string.Empty;
		string sss2 = string.Empty;
		
		for(int i=0;i<ss.GetLength(0);i++){
			sss2 = sss + " " + ss[i];
			if(sss2.Length > num){
				ar.Add(sss);
				sss = string.Empty;
				if(i==ss.GetLength(0)-1){
					ar.Add(" "+ss[i]);
					break;
				}
			}else if(i==ss.GetLength(0)-1){
				ar.Add(sss2);
				break;
			}
			
			// After an overflow sss was just cleared, so this starts the next line with the
			// current word.
			sss = sss + " " + ss[i];
		}
		string[] strs = new string[ar.Count];
		
		for(int i3=0;i3<strs.GetLength(0);i3++){
			strs[i3] = (string) ar[i3];
		}
		
		return strs;
	}
	
	//文字列内に表示できないEnterが存在する時に変換する
	public string trimSuper(string str)
	{
		string r = string.Empty;

		foreach(char ch in str){
			// Drops every character with code 31 or below, including tab, newline and carriage
			// return, not only Enter.
			if(ch <= 31){
				continue;
			}
			
			r += ch;
		}
		return r;
	}

	//UnityのTextのpreferredHeightでScrollViewをサイズ変更
	public void setTextHeightOnScrollRect(Text text, RectTransform baseRect, int minHeight)
	{
		// Only grows the views: when the text needs more than minHeight, both the scroll base and
		// the text are set to preferredHeight plus a 100-pixel margin; otherwise neither size
		// changes.
		if(text.preferredHeight > minHeight){
			float bh = text.preferredHeight + 100;
			baseRect.sizeDelta = new Vector2(baseRect.sizeDelta.x,bh);
			text.rectTransform.sizeDelta = new Vector2(text.rectTransform.sizeDelta.x,bh);
		}
	}

	//ランダム作製
	public int random(int x)
	{
		// The int overload of Range excludes the maximum, so random(4) returns 0–3; the float
		// overload below includes both ends.
		return UnityEngine.Random.Range(0,x);
	}
	
	//ランダム作製　float
	public float random(float x)
	{
		return UnityEngine.Random.Range(0.0f,x);
	}
	
	//確立
	public bool kakuritu(int x)
	{
		// random(100) gives 0–99, so x is a percent: x=30 is true for 30 of the 100 outcomes, x≤0
		// is never true and x≥100 is always true.
		if(random(100) < x)return true;
		return false;
	}

	//少数切り捨て
	public float toRoundDown(float f, int digit)
	{
		// toRoundDown(3.14159f,2): drate is 100, 314.159 truncates to 314, and dividing gives
		// 3.14. The int cast truncates toward zero, so -1.239 becomes -1.23.
		int drate = (int)Mathf.Pow(10, digit);//1かける digit数分の0を掛け算で出力
		return (int)((f * drate)) / 1.0f / drate;
	}

	public int numUp(int endn,int nown)
	{
		// Returns a signed power of ten with as many digits as the gap: endn 250 and nown 13 give
		// 237, so 100; nown 300 gives -50, so -10; equal values give 0.
		int xn = endn-nown;
		if(xn != 0){
			string xxx = (string.Empty+Mathf.Abs(xn));
			int xn2 = 1;
			if(xn < 0){
				xn2 *= -1;
			}
			
			for(int xxn=1;xxn < xxx.Length;xxn++){
				xn2 *= 10;
			}
			
			return xn2;
		}
		return 0;
	}

	//2Dで点から指定距離を求める
	public Vector2 calcPos2(Vector2 vb,Vector2 vt,float dis)
	{
		// Atan2(dx,dy) measures the angle from +y toward +x, which is why sin feeds x and cos
		// feeds y in the result. vb (0,0), vt (0,5), dis 2 returns (0,2); if vt equals vb the
		// angle is 0 and the point lies along +y.
		float tx = Mathf.Atan2(vt.x - vb.x, vt.y - vb.y);
		float rotation2D = tx * 180.0f / 3.14159265359f;
		if(rotation2D < 0)rotation2D += 360;
		
		tx = rotation2D*3.14159265359f/180;
		
		float x = Mathf.Cos(tx)*dis;
		float y = Mathf.Sin(tx)*dis;
		
		return new Vector2(vb.x+y,vb.y+x);
	}

	public Vector2 calcPosDoDis(Vector2 vb,int doo,float dis)
	{
		// doo is in degrees, measured from +y toward +x, so doo 90 returns (vb.x+dis, vb.y).
		float tx = doo*3.14159265359f/180;
		
		float x = Mathf.Cos(tx)*dis;
		float y = Mathf.Sin(tx)*dis;
		
		return new Vector2(vb.x+y,vb.y+x);
	}

	//officeステージマップの座標位置をfloatで返す
	public Vector3 getPosDotToFloat(int x,int y)
	{
		// Puts pixel (160,240) at the origin with 100 pixels per unit and flips y, so (260,140)
		// maps to (1,1,0).
		return new Vector3((x-160)/100.0f, -(y-240)/100.0f,0);
	}

	//指定する基準にしたい位置と範囲から、その位置に指定のオブジェクトが入っているかをbool
	public bool isRange(Vector3 basePos,float range,Vector3 targetPos)
	{
		// The boundary is inclusive: a target exactly range away counts as inside.
		if(Vector3.Distance(basePos,targetPos) <= range){
			return true;
		}
		
		return false;
	}

	//高さの差を無視　指定する基準にしたい位置と範囲から、その位置に指定のオブジェクトが入っているかをbool
	public bool isRangeXZ(Vector3 basePos,float range,Vector3 targetPos)
	{
		// Vector3 is a struct, so zeroing y changes only these local copies and not the caller's
		// vectors.
		basePos.y = 0;
		targetPos.y = 0;

		return isRange(basePos,range,targetPos);
	}

	//タイムゾーンを日本に指定
	public DateTime localTimeToJpTime(DateTime localtime)
	{
		// Converts to UTC first and then adds nine hours; an input with Kind Unspecified is
		// treated as local time by ToUniversalTime.
		DateTime dt = localtime.ToUniversalTime();
		dt = dt.AddHours(9);
		return dt;
	}

	//日付のみのstringを返す
	public string getDateTimeStr(DateTime datetime)
	{
		// In a .NET custom format, "/" is the current culture's date separator; both isOverTimeDay
		// paths build and compare strings the same way.
		return datetime.ToString ("yyyy/MM/dd");
	}

	//指定時間を超えているか
	public bool isOverTime(ref string dateTimeToString,int hours)
	{
		bool bl = false;

		// An empty stored value counts as expired. When the result is true, the ref string is
		// overwritten with now, so the next interval is measured from this call. A stored 10:00
		// with hours 3 returns true from 13:00 on. Text that DateTime.Parse can't read throws
		// FormatException.
		if(dateTimeToString.Length < 1){
			bl = true;
		}else{
			DateTime dttostr = DateTime.Parse(dateTimeToString);
			DateTime newTime = dttostr.AddHours(hours);
			if(newTime <= DateTime.Now){
				bl = true;
			}
		}

		if(bl){
			dateTimeToString = DateTime.Now.ToString();
		}

		return bl;
	}
	
	//日付型が変わっていたら
	public bool isOverTimeDay(ref string dateTimeToStringDay)
	{
		bool bl = false;

		// Compares today's formatted date with the stored one, and writes the new date back only
		// when it differs, so the caller can save it.
		string newDay  =  getDateTimeStr(DateTime.Now);
		
		if(dateTimeToStringDay.Length < 1){
			bl = true;
		}else{
			if(newDay.Equals(dateTimeToStringDay)){
				bl = false;
			}else{
				bl = true;
			}
		}

		if(bl){
			dateTimeToStringDay = newDay;
		}

		return bl;
	}

	//日付型が変わっていたら
	public bool isOverTimeDay(DateTime oldDay)
	{
		DateTime newDay = DateTime.Now;

		// Day alone is not enough: Jan 5 and Feb 5 share Day, so month and year are checked too.
		// The caller's value is not updated here.
		if(newDay.Day != oldDay.Day){
			return true;
		}
		if(newDay.Month != oldDay.Month || newDay.Year != oldDay.Year){
			return true;
		}

		return false;
	}

	//日付型が変わっていたら
	public bool isOverTimeDay(ref DateTime oldDay)
	{
		DateTime newDay = DateTime.Now;

		bool bl = false;

		if(newDay.Day != oldDay.Day){
			bl = true;
		}else if(newDay.Month != oldDay.Month || newDay.Year != oldDay.Year){
			bl = true;
		}

		if(bl){
			// Stores the full current time, not just the date, for later comparisons.
			oldDay = newDay;
		}

		return bl;
	}

	//時間計算　[0]に時,[1]に分,[2]に秒,[3]にミリ
	public int[] calcSecond(float time)
	{
		// 3725.5 seconds gives hour 1, minute 2, second 5 and [3]=50. [3] is hundredths of a
		// second, not milliseconds, and float rounding can lose one.
		int hour = (int)(time/3600);
		int minute = (int)((time - hour*60*60)/60);
		int second = (int)(time - hour*60*60 - minute*60);
		int mili = (int)((time - hour*60*60 - minute*60 - second)*100);
		int[] ss = {hour,minute,second,mili};

		return ss;
	}

	//計算した時間を""で繋いで返す
	public string calcSecondToStr(float time)
	{
		int[] ss = calcSecond(time);
		// Only the hundredths are padded, so 3725.5 becomes "1:2:5.50".
		return ss[0]+":"+ss[1]+":"+ss[2]+"."+ss[3].ToString("00");
	}

	//時間を計算し分と秒とミリで返す、1時間以上は99:59.99を返す
	public string calcSecondToStrMinute(float time)
	{
		int[] ss = calcSecond(time);
		// Anything of an hour or more is capped at 99:59.99; minutes and seconds are not padded,
		// so 65 seconds gives "1:5.00".
		if(ss[0] > 0){
			ss[1] = 99;
			ss[2] = 59;
			ss[3] = 99;
		}
		return ss[1]+":"+ss[2]+"."+ss[3].ToString("00");
	}

	//数値ソート
	public int[] sortSmall(int[] idss,int[] numss)
	{
		// Returns idss reordered by their values in numss, ascending here and descending in
		// sortBig.
		return sortBubble(idss,numss,0);
	}
	
	public int[] sortBig(int[] idss,int[] numss)
	{
		return sortBubble(idss,numss,1);
	}

	//バブルソート
	public int[] sortBubble(int[] idss,int[] numss,int mode)
	{
		// Sorts copies, so the caller's arrays stay unchanged; idss must be at least as long as
		// numss, or ss is indexed out of range.
		int[] ss = new int[idss.GetLength(0)];
		idss.CopyTo(ss,0);

		int[] nn = new int[numss.GetLength(0)];
		numss.CopyTo(nn,0);
		
		// Bubbles from the end toward i with strict comparisons, so equal values keep their
		// original order. ids {7,8,9} with nums {30,10,20} in mode 0 give {8,9,7}. A mode other
		// than 0 or 1 returns the ids unchanged.
		for (int i = 0; i < nn.GetLength(0)-1; i++){
			for (int j = nn.GetLength(0)-1; j > i; j--){
				if (mode == 0 && nn[j] < nn[j-1]){
					int tmp = nn[j];
					nn[j] = nn[j-1];
					nn[j-1] = tmp;
					
					int tmp2 = ss[j];
					ss[j] = ss[j-1];
					ss[j-1] = tmp2;
				}else if(mode == 1 && nn[j] > nn[j-1]){
					int tmp = nn[j];
					nn[j] = nn[j-1];
					nn[j-1] = tmp;

					int tmp2 = ss[j];
					ss[j] = ss[j-1];
					ss[j-1] = tmp2;
				}
			}
		}
		
		return ss;
	}

	//点がRect内にあるか
	public bool hitPointRect(Vector2 p,Rect r)
	{
		// Half-open test: the left and top edges count as inside, and the right and bottom edges
		// don't.
		if(p.x >= r.x && p.x < r.x+r.width && p.y >= r.y && p.y < r.y+r.height)return true;
		return false;
	}
	
	//指定した座標にrayを飛ばし、対応するlayer名をあたれば返す
	public RaycastHit hitRay(Vector2 pos,string layername)
	{
		// Needs a camera tagged MainCamera. The ray length is 100 and only the named layer is hit;
		// on a miss the returned hit is the default struct with a null collider, so callers should
		// check rh.collider.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit rh;
		if (Physics.Raycast(ray, out rh, 100, 1 << LayerMask.NameToLayer(layername))){
			return rh;
		}
		return rh;
	}

	//指定した座標にrayを飛ばし、対応するlayer名をあたれば返す　UI
	public GameObject hitRayUI(Vector2 pos,string layername){
		PointerEventData pe = new PointerEventData(EventSystem.current);
		pe.position = pos;
		List<RaycastResult> hits = new List<RaycastResult>();
		// EventSystem.RaycastAll sorts results front to back, so the topmost UI element on the
		// named layer is returned, or null if there is none.
		EventSystem.current.RaycastAll(pe, hits);
		foreach(RaycastResult rh in hits)
		{
			if(LayerMask.LayerToName(rh.gameObject.layer).Equals(layername)){
				return rh.gameObject;
			}
		}
		
		return null;
	}

	//UIの上でタッチされているかを調べる
	public bool IsPointerOverUIObject() {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		
		List<RaycastResult> result = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, result);
		
		// True when any raycast-target UI element under the current mouse position is hit,
		// whatever its layer.
		return result.Count > 0;
	}

	//マウスポジをウインドウの中央を0、0にして返す
	public Vector2 ScreenToPosition(Vector2 screenPos)
	{
		//画面の中心ポイントを計算
		var center = new Vector2(Screen.width / 2, Screen.height / 2);
		//画面の中心ポイントからの差分を計算
		return new Vector2(screenPos.x - center.x, screenPos.y - center.y);
	}

	//アニメーションのnameにstrが含まれるか
	public bool isAnime(GameObject g,string str)
	{
		// The Animation indexer looks up a clip by its exact name, not by substring; a GameObject
		// without an Animation component throws.
		if(g.GetComponent<UnityEngine.Animation>()[str] != null){
			return true;
		}
		return false;
	}

	//Instantiate
	public GameObject loadInstantiate(string path,Transform parent,Vector3 pos)
	{
		return loadInstantiate(path,parent,pos,Vector3.one);
	}

	//Instantiate　scale
	public GameObject loadInstantiate(string path,Transform parent,Vector3 pos,Vector3 scale)
	{
		// Resources.Load returns null for a missing path, and Instantiate then throws.
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(loadR(path));

		if(parent != null){
			// SetParent keeps world position by default; position is assigned afterwards in world
			// space anyway, while scale is set as local scale.
			g.transform.SetParent(parent);
		}

		g.transform.localScale = scale;
		g.transform.position = pos;
		g.SetActive(true);

		return g;
	}
	
	//Instantiate
	public GameObject loadInstantiateRect(string path,Transform parent,Vector3 pos)
	{
		return loadInstantiateRect(path,parent,pos,Vector3.one);
	}
	
	//Instantiate
	public GameObject loadInstantiateRect(string path,Transform parent,Vector3 pos,Vector3 scale)
	{
		GameObject g = (GameObject)UnityEngine.Object.Instantiate(loadR(path));

		if(parent != null){
			g.transform.SetParent(parent);
		}
		
		g.transform.localScale = scale;
		// Requires a RectTransform on the prefab; assigning to anchoredPosition drops pos.z.
		g.GetComponent<RectTransform>().anchoredPosition = pos;
		g.SetActive(true);

		return g;
	}

	//ジャグド配列初期化
	public void initJaggedArray(int[][] array,int max)
	{
		// The outer array must already be sized; each row is replaced by a new array of max zeros
		// (false in the bool overload).
		for(int i=0;i<array.Length;i++){
			array[i] = new int[max];
		}
	}

	//ジャグド配列初期化　boolのみ用
	public void initJaggedArray(bool[][] array,int max)
	{
		for(int i=0;i<array.Length;i++){
			array[i] = new bool[max];
		}
	}

	//Animatorが指定したアニメーションが再生時終了したか
	public bool isAnimatorEndFullPath(Animator animator,string stateNameFull)
	{
		// Checks layer 0 only. The full path names the layer too, for example "Base Layer.Run".
		// The integer part of normalizedTime counts completed passes, so a looping state stays
		// "ended" after its first pass.
		if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash(stateNameFull)){
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f){
				return true;
			}
		}
		return false;
	}

	//Animatorが指定したアニメーションが再生時終了したか
	public bool isAnimatorEnd(Animator animator,string stateName)
	{
		// Same test as the full-path version but matched on the short state name, so equal names
		// in different sub-state machines are not told apart.
		if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(stateName)){
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f){
				return true;
			}
		}
		return false;
	}

	//Animatorが指定したアニメーションが再生中か
	public bool isAnimatorStateFullPath(Animator animator,string stateNameFull)
	{
		if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash(stateNameFull)){
			return true;
		}
		return false;
	}

	//Animatorが指定したアニメーションが再生中か
	public bool isAnimatorState(Animator animator,string stateName)
	{		
		if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(stateName)){
			return true;
		}
		return false;
	}
	
	//Animatorが指定したアニメーションの何回目のループか-1はその中にない
	public int getAnimatorLoopNum(Animator animator,string stateName)
	{
		if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash(stateName)){
			// normalizedTime 2.4 gives 2 completed loops; -1 means a different state is playing on
			// layer 0.
			return (int)animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
		}
		return -1;
	}

	//パラメータをチェック　主にBoolでやってる
	public bool isAnimatorPara(Animator animator,string name)
	{
		// Matches a parameter of any type by exact name.
		AnimatorControllerParameter[] parameters = animator.parameters;
		
		foreach (AnimatorControllerParameter pt in parameters)
		{
			if (pt.name.Equals(name))
			{
				return true;
			}
		}
		return false;
	}

	//colorの新規作り
	public Color newColor(int r,int g,int b,int a)
	{
		// Maps 0–255 channels to 0–1, so (255,128,0,255) becomes roughly (1, 0.502, 0, 1).
		return new Color(r/255.0f,g/255.0f,b/255.0f,a/255.0f);
	}

	//colorの新規作り
	public Color newColor(int r,int g,int b)
	{
		return new Color(r/255.0f,g/255.0f,b/255.0f,1);
	}

	//colorの新規作り　float
	public Color newColor(int r,int g,int b,float a)
	{
		return new Color(r/255.0f,g/255.0f,b/255.0f,a);
	}

	//Resourcesからprefas等をロード
	public UnityEngine.Object loadR(string name)
	{
		// The path is relative to a Resources folder and has no extension; a missing asset gives
		// null.
		return Resources.Load(name);
	}

	//Resourcesからテキストをロード
	public string loadRText(string name)
	{
		// Throws if the asset is missing or is not a TextAsset.
		return ((TextAsset)loadR(name)).text;
	}

	//Resourcesからspriteを一枚ロード
	public Sprite loadRSprite(string name)
	{
		return Resources.Load<Sprite>(name);
	}

	//Resourcesから分割してあるspriteをロード
	public Sprite[] loadRSprites(string name)
	{
		// Returns every sprite sliced from the texture at that path.
		return Resources.LoadAll<Sprite>(name);
	}

	//文字列二次元配列のcsvでResourcesからロード
	public string[,] loadRTextData(string name)
	{
		return loadRTextData(name,",");
	}
	
	//文字列二次元配列のcsvでResourcesからロード
	public string[,] loadRTextData(string name,string kugiri)
	{
		string text = loadRText(name);
		// split uses only '\n' and its Trim removes '\r', so both LF and CRLF files work.
		string[] sp2 = split(text,"\n\r");
		
		// A fixed buffer of 500 rows by 100 columns; more rows or fields than that throws
		// IndexOutOfRangeException.
		string[,] data = new string[500,100];
		int gi=0;
		int gii=0;
		int giiMax=0;	//一番列の多い行に合わせる
		for(int i=0;i<sp2.GetLength(0);i++){
			// Skips any line that contains "//" anywhere, and any trimmed line shorter than five
			// characters.
			if(sp2[i].IndexOf("//") >= 0 || sp2[i].Length < 5)continue;
			
			string[] sp = split(sp2[i],kugiri);
			
			gii=0;
			for(;gii<sp.GetLength(0);gii++){
				data[gi,gii] = sp[gii];
			}
			if(gii > giiMax) giiMax = gii;
			gi++;
		}
		
		// Trims the buffer to the rows kept and the widest row, so with rows of 3 and 5 fields the
		// result is 2×5 and the first row's last two cells are null.
		string[,] data2 = new string[gi,giiMax];
		
		gi=0;
		for(;gi<data2.GetLength(0);gi++){
			gii=0;
			for(;gii<data2.GetLength(1);gii++){
				data2[gi,gii] = data[gi,gii];
			}
		}
		
		return data2;
	}



	//直接Dからロード
	public string loadD(string name)
	{
		// Reads one length-prefixed string in the format written by saveD, not a plain text file;
		// a missing file throws.
		FileStream fs =
			new FileStream(name
		               ,FileMode.Open
		               ,FileAccess.Read
		               );
		BinaryReader br = new BinaryReader(fs);
		string result;
		// finally closes the stream even when ReadString fails, and the exception still reaches
		// the caller.
		try { result = br.ReadString(); }
		finally { fs.Close(); }

		return result;
	}

	//直接Dへセーブ
	public void saveD(string name,string d)
	{
		// Creates any missing parent folders first, because FileStream does not create them.
		directoryAuto(name);
		
		// FileMode.Create truncates an existing file.
		FileStream fs =
			new FileStream(name
		               ,FileMode.Create
		               ,FileAccess.Write
		               );

		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write(d);
		fs.Close();
	}

	//Dからテキストのみのファイルをロードする
	public string loadText(string name)
	{
		// Any read failure, such as a missing file, is swallowed, so callers get null.
		string rr = null;

		var fi = new FileInfo(name);
		
		try
		{
			using (var sr = new StreamReader(fi.OpenRead(), System.Text.Encoding.UTF8))
			{
				rr = sr.ReadToEnd();
			}
		}
		catch (Exception)
		{}

		return rr;
	}

	//Dへテキストのみでセーブ
	public void saveText(string name,string d)
	{
		directoryAuto(name);

		var fi = new FileInfo(name);
		
		// Encoding.UTF8 writes a byte-order mark; the StreamReader in loadText detects and drops
		// it.
		using (var sw = new StreamWriter(fi.Create(), System.Text.Encoding.UTF8))
		{
			sw.Write(d);
			
			sw.Flush();
		}
	}

	//Dにファイルの有無
	public bool isDFile(string path)
	{
		if(File.Exists(path)){
			return true;
		}

		return false;
	}

	//Dにディレクトリの有無
	public bool isDDirectory(string path)
	{
		if(Directory.Exists(path)){
			return true;
		}
		
		return false;
	}

	//Dへファイルパスの先のディレクトリを作製
	public void directoryAuto(string path)
	{
		// Splits on '/' only, and treats the last piece as the file name: "a/b/c.txt" creates "a/"
		// and then "a/b/". A path with no '/' creates nothing.
		string[] rr = path.Split('/');

		if(rr.GetLength(0) > 1){
			string cp = string.Empty;

			for(int i=0;i<rr.GetLength(0)-1;i++){
				cp = cp + rr[i] + "/";
				if(isDDirectory(cp) == false){
					directory(cp);
				}
			}
		}
	}

	//Dに指定のパスでディレクトリを作成一つのみも作れます
	public void directory(string name)
	{
		// Directory.CreateDirectory also creates intermediate folders and does nothing if the
		// folder exists.
		Directory.CreateDirectory(name);
	}

	//mobileからロード
	public string loadDmobile(string name)
	{
		// Each mobile variant maps the path through getDPath and then calls the plain version.
		name = getDPath(name);
		return loadD(name);
	}
	
	//mobileへセーブ
	public void saveDmobile(string name,string d)
	{
		name = getDPath(name);
		saveD(name,d);
	}
	
	//mobileに存在確認
	public bool isDFileMobile(string path)
	{
		path = getDPath(path);
		return isDFile(path);
	}
	
	//mobileに指定のパスでディレクトリを作成
	public void directoryMobile(string name)
	{
		name = getDPath(name);
		directory(name);
	}

	//デバイスの状態でパスを追加してる
	//そしてmobileとpcでのパスを合わせる
	public string getDPath(string path)
	{
		// iOS and Android get persistentDataPath as a prefix; other platforms use the path as
		// given, relative to the working directory.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			return Application.persistentDataPath+"/"+ path;
		}else{
			return path;
		}
	}

	//Cacheのパスを返す
	public string getDPathCache(string path)
	{
		return Application.temporaryCachePath +"/"+path;
	}

	//指定したパスのDファイルを削除する
	public void deleteDFile(string path)
	{
		// File.Delete raises no error when the file is missing.
		File.Delete(path);
	}

	//クラスデータをデータ化する
	public string classToString(System.Object ob)
	{
		// The object's type must be marked [Serializable]; Base64 turns the bytes into a string
		// that can be stored with savePref.
		IFormatter f = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		f.Serialize(stream, ob);
		
		BinaryReader b = new BinaryReader(stream);
		
		// Serialize leaves the position at the end, so the stream is rewound before reading.
		b.BaseStream.Position = 0;
		byte[] by = b.ReadBytes((int)stream.Length);
		string data = Convert.ToBase64String(by);
		b.Close();
		stream.Close();

		return data;
	}

	//クラスデータを数字化したのから返答
	public System.Object stringToClass(string data)
	{
		IFormatter f = new BinaryFormatter();
		
		System.Object ob = null;
		
		using (var stream = new MemoryStream(Convert.FromBase64String(data)))
		{
			stream.Position = 0;
			// Text that is not valid Base64 throws FormatException; the caller casts the result
			// back to its type.
			ob = f.Deserialize(stream);
		}

		return ob;
	}



	//文字列をプリファレンスからロードする
	public string loadPref(string name)
	{
		// PlayerPrefs.GetString returns "" for a missing key, which isSaveData treats the same as
		// an empty value.
		return PlayerPrefs.GetString(name);
	}

	//文字列をプリファレンスに保存する
	public void savePref(string name,string d)
	{
		PlayerPrefs.SetString(name, d);
	}

	//指定したプリファン削除
	public void deletePref(string name)
	{
		PlayerPrefs.DeleteKey(name);
	}

	//プリファンを削除
	public void deletePref()
	{
		PlayerPrefs.DeleteAll();
	}

	//プリファンのセーブデータがあるかどうか
	public bool isSaveData(string name)
	{
		string d = loadPref(name);

		if(d == null || d.Length == 0){
			return false;
		}else{
			return true;
		}
	}

	//暗号用の乱数
	private int randomSecure(int x)
	{
		byte[] bytes = new byte[4];
		using(var rng = new RNGCryptoServiceProvider()){
			rng.GetBytes(bytes);
		}
		// Four random bytes read as a uint, taken modulo x; x must be positive, or the modulo
		// throws.
		return (int)(BitConverter.ToUInt32(bytes,0) % (uint)x);
	}

	//暗号キー作製32版適当
	public string makeKey32()
	{
		string[] sh = {"a","b","c","d","e","f","g","h","i","j","k","l","m","n","o","p","q","r","s","t","u","v","w","x","y","z"};
		string[] sh2 = {"!","#","$","%","&","(",")","-","=","^","~","|","@","[","{",";","+",":","*","]","}",",","<",".",">","?","/","_"};

		string keys = string.Empty;

		// Each of the 32 slots adds exactly one ASCII character, so the key always encodes to 32
		// UTF-8 bytes and fits setAngo32. A letter comes about 33% of the time, a symbol about 22%
		// (0.67×0.33) and a digit about 45%.
		for(int i=0;i<32;i++){
			if(randomSecure(100) < 33){
				keys += sh[randomSecure(sh.GetLength(0))];
			}else if(randomSecure(100) < 33){
				keys += sh2[randomSecure(sh2.GetLength(0))];
			}else {
				keys += randomSecure(10);
			}
		}

		return keys;
	}


	//プリファンセーブ暗号化付き
	public void savePrefAngo(string name,string d)
	{
		// Stores the ciphertext as Base64 under name; loadPrefAngo can read it only with the same
		// key and IV that were set when it was saved.
		savePref(name, ango(d,savePrefAngo_key,savePrefAngo_iv));
	}

	//プリファンロード暗号化付き
	public string loadPrefAngo(string name)
	{
		return hukugo(loadPref(name),savePrefAngo_key,savePrefAngo_iv);
	}



	/// <summary>
	/// Affects every later savePrefAngo and loadPrefAngo call; values saved under the previous key
	/// and IV no longer decrypt.
	/// </summary>
	public void setAngo32(string key, string iv)
	{
		savePrefAngo_key = key;
		savePrefAngo_iv = iv;
	}

	public string getSetAngoKey()
	{
		return savePrefAngo_key;
	}

	public string getSetAngoIV()
	{
		return savePrefAngo_iv;
	}

	//暗号化する
	public string ango(string d,string prm_key,string prm_iv)
	{
		var rijndael = new RijndaelManaged();
		// Zero padding fills the last 32-byte block with 0 bytes, so a 5-byte input becomes one
		// block; hukugo strips these with TrimEnd, which also strips any '\0' the original string
		// ended with.
		rijndael.Padding = PaddingMode.Zeros;
		
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		// A 256-bit block is Rijndael-specific (AES fixes the block at 128 bits), and it is why
		// the IV must be 32 bytes.
		rijndael.BlockSize = 256;

		byte[] src, enc;
		byte[] sKey = new byte[0];
		byte[] iVal = new byte[0];

		sKey = System.Text.Encoding.UTF8.GetBytes(prm_key);
		iVal = System.Text.Encoding.UTF8.GetBytes(prm_iv);
		
		var encryptor = rijndael.CreateEncryptor(sKey,iVal);
		var mstream = new MemoryStream();
		var cryptStream = new CryptoStream(mstream , encryptor , CryptoStreamMode.Write);
		
		src = System.Text.Encoding.UTF8.GetBytes(d);
		
		cryptStream.Write(src, 0 , src.Length);
		// Writes the padded final block before the buffer is read; without it the last block would
		// be missing.
		cryptStream.FlushFinalBlock();
		
		enc = mstream.ToArray();
		
		return System.Convert.ToBase64String(enc);
	}

	//複合する
	public string hukugo(string d,string prm_key,string prm_iv)
	{
		var rijndael = new RijndaelManaged();
		rijndael.Padding = PaddingMode.Zeros;

		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		byte[] sKey = new byte[0];
		byte[] iVal = new byte[0];

		sKey = System.Text.Encoding.UTF8.GetBytes(prm_key);
		iVal = System.Text.Encoding.UTF8.GetBytes(prm_iv);
	
		var decryptor = rijndael.CreateDecryptor(sKey,iVal);
		
		byte[] encrypted = System.Convert.FromBase64String(d);
		// The plaintext is never longer than the ciphertext, so this buffer is large enough; the
		// loop below is needed because CryptoStream.Read may return fewer bytes per call.
		byte[] fromEncrypt = new byte[encrypted.Length];
		
		MemoryStream msDecrypt = new MemoryStream(encrypted);
		CryptoStream csDecrypt = new CryptoStream(msDecrypt,decryptor,CryptoStreamMode.Read);
		
		int len = 0, n;
		while ((n = csDecrypt.Read(fromEncrypt, len, fromEncrypt.Length - len)) > 0) len += n;
		
		return System.Text.Encoding.UTF8.GetString(fromEncrypt, 0, len).TrimEnd('\0');	//ゼロ埋めの分は除く
	}

	//ブラウザを開く
	public void browser(string url)
	{
		Application.OpenURL(url);
	}

	//ネットワーク接続無しのチェック　非推奨
	public bool isNet()
	{
		// Platforms other than Android, iPhone and the macOS player use the interface scan; the
		// rest return true for any reachability other than NotReachable.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer){
			return isNetPC();
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return false;
		}else{
			return true;
		}
	}

	//Wifi用ネットワーク接続のチェック　非推奨
	public bool isWifi()
	{
		// On non-mobile platforms, any active interface counts, wired included; on mobile, only
		// ReachableViaLocalAreaNetwork is true, and carrier data gives false.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer ){
			return isNetPC();
		}
		
		// The empty branch lets NotReachable fall through to false.
		if(Application.internetReachability == NetworkReachability.NotReachable){
		}else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork){
			return true;
		}

		return false;
	}

	//PCのネットワーク接続チェック
	public bool isNetPC()
	{
		System.Net.NetworkInformation.NetworkInterface[] nis
		= System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
		foreach (System.Net.NetworkInformation.NetworkInterface ni in nis)
		{
			// Returns true at the first interface that is up and is neither loopback nor tunnel;
			// this shows a link exists, not that a server can be reached.
			if (ni.OperationalStatus ==OperationalStatus.Up)
			{
				if (ni.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback && ni.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Tunnel)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	//データをURLにサーバーに送る
	public void www(string url,string data)
	{
		// Resets the flags and starts a POST with a single form field named "data"; the request
		// runs on its own, and callers poll wwwIsEnd.
		wwwError = false;
		wwwEnd = false;

		WWWForm f = new WWWForm();
		f.AddField("data", data);
		
		wwwData = new WWW(url,f);
	}

	//データをURLにサーバーに送る
	public void www(string url,WWWForm wwwform)
	{
		wwwError = false;
		wwwEnd = false;
		
		wwwData = new WWW(url,wwwform);
	}

	//送信終了フラグ
	public bool wwwIsEnd()
	{
		// Poll once per frame; calling it before any www call throws, since wwwData is still null.
		if(wwwData.isDone){
			return true;
		}else{
			return false;
		}
	}

	//エラー検知
	public bool wwwIsError()
	{
		// error stays null while the request succeeds, so read it once wwwIsEnd is true.
		if(wwwData.error != null){
			return true;
		}
		
		return false;
	}

	//www戻り文字列を得る
	public string wwwGetText()
	{
		wwwEnd = false;
		
		// Read the text only after wwwIsEnd returns true.
		return wwwData.text;
	}

	//www戻りテクスチャを得る
	public Texture wwwGetTexture()
	{
		wwwEnd = false;
		
		return wwwData.texture;
	}

	//www同期も何も関係なく引数の通信処理を実行
	public void wwwYield(WWW o)
	{
		// The coroutine waits on o until it finishes and then ends; the caller reads o's results
		// itself. This object must be active for the coroutine to run.
		StartCoroutine(wwwYieldTime(o));
	}
	
	//Yield同期処理用
	public IEnumerator wwwYieldTime(WWW o){
		yield return o;
	}

	//ボタンクラス
	public void setButtonClick(Button button,MyWork.ClickMethod method)
	{
		// Adds a listener without removing earlier ones, so registering twice runs method twice
		// per click.
		button.onClick.AddListener(
			() => 
			{
				method();
			}
		);
	}

	public void setButtonClick(Button button,MyWork.ClickMethodInt method,int value)
	{
		button.onClick.AddListener(
			() => 
			{
				// value is captured when the listener is added, so each click passes that same
				// value.
				method(value);
			}
		);
	}

	public void setButtonClick(Button button,MyWork.ClickMethodStr method,string value)
	{
		button.onClick.AddListener(
			() => 
			{
				method(value);
			}
		);
	}

	//ガベージコレクト処理
	public void gc()
	{
		System.GC.Collect();
	}

	//アセット解放
	public void gcAssets()
	{
		// Unloading runs asynchronously, and the returned operation is not awaited, so memory is
		// freed later.
		Resources.UnloadUnusedAssets();
	}
	
	//FPSを変更
	public void changeFramerate(int x)
	{
		Application.targetFrameRate = x;
		
		// VSync is turned off so that targetFrameRate takes effect.
		QualitySettings.vSyncCount  =  0;  // VSyncをしない
	}

	//言語が日本語かどうか
	public bool japanese()
	{
		string lang = string.Empty;

		if(Application.platform == RuntimePlatform.Android){
			// On Android, the Java default locale's language name is read in English, for example
			// "Japanese"; elsewhere it is the SystemLanguage enum name.
			AndroidJavaClass AJC = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject defaultLocale = AJC.CallStatic<AndroidJavaObject>("getDefault");
			AndroidJavaObject US = AJC.GetStatic<AndroidJavaObject>("US"); 
			lang = defaultLocale.Call<string>("getDisplayLanguage", US);
		}else{
			lang = Application.systemLanguage.ToString();
		}
		
		if(lang.Equals("Japanese") || lang.Equals("japanese")){
			return true;
		}
		
		return false;
	}
	
	//迷路をジャグド配列で生成
	public int[][] makeMeroJagged(int ww,int hh){
		// The jagged copy keeps the same [x][y] order: ww columns, each hh cells tall.
		int[,] map = makeMero(ww,hh);
		
		int[][] map2 = new int[ww][];
		initJaggedArray(map2 , hh);

		for(int y=0;y<hh;y++){
			for(int x=0;x<ww;x++){
				map2[x][y] = map[x,y];
			}
		}

		return map2;
	}
	
	//二次元配列迷路生成　0が通路、1が壁
	public int[,] makeMero(int ww,int hh){
		int[,] map = new int[ww,hh];
		
		//掘り始める穴の候補を入れる
		List<TilePos> point = new List<TilePos>();
		
		//外周を0で囲う初期化
		for(int yj=0;yj<hh;yj++){
			for(int xj=0;xj<ww;xj++){
				// Each border cell becomes a seed when its coordinate along that edge is even. For
				// ww=hh=7 there are 12 seeds; corners are added once, since every cell is visited
				// once.
				int kari=1;
				
				//外周を0にする
				if(xj == 0){
					kari=0;
				}else if(xj == ww-1){
					kari=0;
				}else if(yj == 0){
					kari=0;
				}else if(yj == hh-1){
					kari=0;
				}
				
				map[xj,yj]=kari;
				
				if(kari == 0){
					bool bl = false;
					
					if(xj == 0 || xj == ww-1){
						if(yj%2 == 0){
							bl = true;
						}
					}
					if(yj == 0 || yj == hh-1){
						if(xj%2 == 0){
							bl = true;
						}
					}
					
					if(bl){
						point.Add(new TilePos(xj,yj));
					}
				}
			}
		}
		
		//候補からランダムに掘り進める
		while(point.Count > 0){
			// The seed is removed before carving so that it is never drawn again.
			int ri = random(point.Count);
			int x = point[ri].x;
			int y = point[ri].y;
			point.RemoveAt(ri);
			
			makeMero_sub(x,y,ww,hh,map,point);
		}
		
		
		
		return map;
	}
	
	//迷路の座標
	public class TilePos{
		public int x=0;
		public int y=0;
		
		public TilePos(){}
		
		public TilePos(int x,int y){
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Builds the neighbor one step in dir, using the Dir offsets.
		/// </summary>
		public TilePos(int x,int y,Direction dir){
			this.x = x + Dir.x(dir);
			this.y = y + Dir.y(dir);
		}

		// オーバーロード--↓----------------
		public static bool operator == (TilePos p, TilePos p2)
		{
			// == compares coordinates and is false when either side is null; != is true when
			// exactly one side is null.
			if(((object)p)==null || ((object)p2)==null)return false;
			
			if (p.x == p2.x && p.y == p2.y){
				return true;
			}
			
			return false;
		}
		
		public static bool operator != (TilePos p, TilePos p2)
		{
			if(((object)p)==null || ((object)p2)==null)return ((object)p) != ((object)p2);
			
			if (p.x != p2.x || p.y != p2.y){
				return true;
			}
			
			return false;
		}
		// --------------↑オーバーロード--
	}
	
	//再帰関数
	void makeMero_sub(int wX,int wY,int ww,int hh,int[,] map,List<TilePos> point){
		int[] x={  0 ,-1,0,1 };
		int[] y={  1 ,0, -1,0 };
		
		//方向の順番をランダムに並べ替える
		int[] sh ={0,1,2,3};
		
		// Twenty random swaps shuffle the order in which the four directions are tried.
		for(int i=0;i<20;i++){
			int ri1=random(4);
			int ri2=random(4);
			int shs=sh[ri1];
			sh[ri1]=sh[ri2];
			sh[ri2]=shs;
		}
		
		for(int rii=0;rii<4;rii++){
			int i=sh[rii];
			
			// Carving moves two cells so that a wall can remain between passages; from (0,2) going
			// right, both (2,2) and the cell between, (1,2), become 0.
			int wX2 = wX + x[i]*2;
			int wY2 = wY + y[i]*2;
			
			//掘れるかどうか
			bool bl=false;
			if(wX2 >= 0 && wY2 >= 0 && wX2 < ww && wY2 < hh){
				if(map[wX2,wY2] == 1){
					map[wX2,wY2] = 0;//壁であれば0にして通れるようにする
					map[wX + x[i],wY + y[i]] = 0;
					// The position moves to the newly opened cell, and directions still left in
					// this loop are tried from there after the recursion returns.
					wX = wX2;
					wY = wY2;

					makeMero_sub(wX,wY,ww,hh,map,point);
					bl=true;
				}
			}
			
			
			// When a direction can't be carved and seeds remain, carving continues from a random
			// remaining seed; each call adds a level of recursion, so larger mazes nest deeper.
			if(!bl && point.Count > 0){
				
				int ri = random(point.Count);
				int xI = point[ri].x;
				int yI = point[ri].y;
				point.RemoveAt(ri);

				makeMero_sub(xI,yI,ww,hh,map,point);
				
			}
		}
	}
}
