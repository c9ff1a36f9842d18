/*
 * Turns mouse-button events into one pending gesture: tap, hold or flick. task must run once per
 * frame to classify presses and count hold frames, and the query methods then read that gesture. A
 * query that matches also consumes the gesture, so only one caller receives it. Hit tests scale a
 * design-space rectangle by the static scale and baseY values and compare it with the position
 * where the press began.
 */
using UnityEngine;

public class MyTouch
{
	public MyTouch() {
		// Recomputes the frame-based limits from GameMain.FRAMESCALE, overwriting the static
		// values for every instance.
		DOUBLETIME = (int)(27f * GameMain.FRAMESCALE);
		HOLDTIME = (int)(20f * GameMain.FRAMESCALE);
	}
	MyWork w = new MyWork();

	// スケーリングして適応
	public static int scWbase = 320;
	public static int scHbase = 480;
	public static int scW = 0;
	public static int scH = 0;
	public static float moW = 0.0f;
	public static float moH = 0.0f;
	public static float baseY = 0.0f;
	public static float scale = 0.0f;


	static int DOUBLETIME = (int)(27f * GameMain.FRAMESCALE);
	int flickHoko = 0;
	int doubleC = 0;
	int doubleNum = 0;
	int holdC = 0;
	bool holdOut = false;
	static int FLICKDISTANCE = 35;
	static int HOLDTIME = (int)(20f * GameMain.FRAMESCALE);

	static int TAPRESET = 999;
	static int TAP = 0;
	static int TAPD = 1;
	static int TAPF = 2;
	static int HOLD = 3;
	int touchGroup = TAPRESET;

	Vector2 downPos;

	//******************************************
	// ループ処理
	//******************************************
	int screenW = Screen.width;
	int screenH = Screen.height;
	/// <summary>
	/// holdC counts frames from the press. Once it passes HOLDTIME, HOLD fires while the button is
	/// still down, and holdOut makes the following release do nothing.
	/// </summary>
	public void task()
	{

		if (Input.GetMouseButtonDown(0))
		{
			holdOut=false;

			downPos =  getMousePosition();
			holdC=1;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			touchGroup = TAPRESET;
			if(holdOut)
			{
				holdOut=false;
				return;
			}


			Vector2 upPos= getMousePosition();
			int X = (int)Mathf.Abs(downPos.x - upPos.x);
			int Y = (int)Mathf.Abs(downPos.y - upPos.y);
			
			// The larger axis decides the flick. Direction codes are 1 for left, 3 for right, 2
			// for up and 0 for down, in top-left coordinates. Example: a press at (100,200)
			// released at (40,210) gives X=60 and Y=10; with moW at 1, 60 is at least 35 and down
			// minus up is positive, so the direction is 1.
			if(X > Y)
			{
				 if(X >= FLICKDISTANCE * moW)
				{
					if(downPos.x - upPos.x > 0)
					{
						flickHoko = 1;
					}
					else
					{
						flickHoko = 3;
					}
					touchGroup = TAPF;
				}
			}
			else
			{
				if(Y >= FLICKDISTANCE * moH)
				{
					if(downPos.y - upPos.y > 0)
					{
						flickHoko = 2;
					}
					else
					{
						flickHoko = 0;
					}
					touchGroup = TAPF;
				}
			}


			// A release that is not a flick counts as a tap if it comes within HOLDTIME frames,
			// and as a hold otherwise.
			if(touchGroup != TAPF)
			{
				if(holdC <= HOLDTIME)
				{
					touchGroup = TAP;
				}
				else
				{
					touchGroup = HOLD;
				}
			}

			if(touchGroup != TAPRESET)
			{
				doubleC = 0;
				doubleNum = 0;
				holdC = 0;
			}

		}

		if(holdC >=1)
		{
			holdC++;
		}
		if(holdC > HOLDTIME)
		{
			touchGroup = HOLD;
			holdC = 0;
			holdOut = true;
		}
		
	}
	//******************************************
	// 判定
	//******************************************

	public bool tap(Rect r) {

		// Resets to TAPRESET on a match, so a second query for the same gesture returns false.
		if(touchGroup == TAP && hit(r))
		{
			touchGroup = TAPRESET;
			return true;
		}
		return false;
	}
	public bool tap() {
		
		if(touchGroup == TAP)
		{
			touchGroup = TAPRESET;
			return true;
		}
		return false;
	}
	public bool hold(Rect r) {
		
		if(touchGroup == HOLD && hit(r))
		{
			touchGroup = TAPRESET;
			return true;
		}
		return false;
	} 
	public bool doubleTap(Rect r) {
		
		if(touchGroup == TAPD && hit(r))
		{
			touchGroup = TAPRESET;
			return true;
		}
		return false;
	}
	public bool flick(int hoko, Rect r) {
		
		if(touchGroup == TAPF && hoko == flickHoko && hit(r))
		{
			touchGroup = TAPRESET;
			return true;
		}
		return false;
	}
	
	public void reset()
	{
		touchGroup = TAPRESET;
	}

	private bool hit(Rect r)
	{
		//ダウンの位置で比較
		Vector2 p = downPos;
		Rect r2 = new Rect();
		// Example: with r at (10,20,100,50), scale 2 and baseY 30, the tested rectangle is
		// (20,70,200,100).
		r2.x = r.x * scale;
		r2.y = r.y * scale + baseY;
		r2.width = r.width * scale;
		r2.height = r.height * scale;

		if (w.hitPointRect (p, r2)) {
			return true;
			
		}
		return false;
	}
	
	// マウスポジション
	public Vector2 getMousePosition()
	{
		Vector2 p = Input.mousePosition;

		// 左上原点に合わせる
		p.y = Screen.height - p.y;
		
		return p;
	}
	
	// スケールされた位置を
	public Vector2 getMousePos()
	{
		Vector2 p = getMousePosition();
		
		// Reverses the mapping used in hit, giving a position in design coordinates.
		p.y -= baseY;
		p.x = p.x / scale;
		p.y = p.y / scale;
		
		return p;
	}
}
