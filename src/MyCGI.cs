/*
 * Talks to a game server over HTTP POST to recognize or register this device's user, log in, and
 * submit or fetch rankings. Each public operation is a polled state machine: the caller invokes it
 * once per frame and gets WAIT until it finishes with OK, NG, ERROR or END, with its step kept in
 * a private *_s counter. Every request goes through the one MyWork instance w with fields joined
 * by sep, and replies are split on sep, the first field usually "true" or "false". login chains
 * the steps: it loads the saved user or runs userCheckOld and then userNew, then posts the login,
 * and the ranking calls return NG until it has succeeded.
 */
using UnityEngine;
using System.Security.Cryptography;

public class MyCGI {
  /// <summary>
  /// Field separator for request bodies, replies and the saved record; the other strings are the
  /// status values the polling methods return.
  /// </summary>
  public static string sep = "%'&!#", WAIT = "wait", ERROR = "error", END = "end", OK = "ok", NG = "ng";
  /// <summary>
  /// Stays -1 until a saved record is loaded or the server returns an ID.
  /// </summary>
  public static int userID = -1;
  public static string name = string.Empty;

  private string URL = "https://game-server.example/unity/mobile/common/";
  /// <summary>
  /// Preference key under which userDataSave stores the user record.
  /// </summary>
  private string userDataSaveName = "ogononigiri";
  private string deviceID = string.Empty;

  //アプリのバージョン
  public string appliVersion = string.Empty;

  //表示用 クラス　サーバログインでも使用するので先に定義
  private MyWork w = new MyWork();
  /// <summary>
  /// Drawing helper for the name-entry dialog; w above also performs the requests and the
  /// saved-data access.
  /// </summary>
  private MyDraw d = new MyDraw();

  private MyTouch t;

  //ユーザ 新規作成 言語
  private int userCheckOld_s, userNew_s;
  /// <summary>
  /// While true, draw and drawGUI show the name-entry dialog; userNew turns it on, and userNew and
  /// login turn it off when they finish or fail.
  /// </summary>
  private bool userNewDraw_on;
  private string userNew_name = "no name", userNew_coment = string.Empty;

  //サーバログイン
  private int login_s;
  /// <summary>
  /// loginok gates every ranking call; english switches the dialog and status texts.
  /// </summary>
  private bool loginok, english;

  //ランキング登録
  private int rankingAdd_s;
  private bool rankingAdd_result;
  //ランキング一覧
  private int rankingList_s;
  private int rankingList_rank = -1, rankingList_score = -1;
  /// <summary>
  /// Raw ranking entries after the first two reply fields, rejoined with sep, or the literal
  /// "false".
  /// </summary>
  private string rankingList_list = string.Empty;
  //ランキング順位
  private int rankingRank_s;
  private int rankingRank_rank = -1, rankingRank_num = -1;


  public MyCGI(MyTouch tt, bool englishh, string appv) {
    t = tt; english = englishh; appliVersion = appv;
  }

  //関数
  public void draw() {
    // Call from the drawing pass; drawGUI must be called from OnGUI because it uses GUI.TextField.
    userNewDraw();
  }

  public void drawGUI() {
    userNewDrawGUI();
  }

  void OnGUI() {
  }

  //====================================================

  public string userCheckOld() {
    //旧ユーザをチェック
    if (userCheckOld_s == 0) {
      // Asks the server whether this deviceID already has a user; login step 0 fills deviceID
      // before this runs.
      string postData = "check" + MyCGI.sep + string.Empty + deviceID;
      w.www(URL + "user.cgi", postData);
      userCheckOld_s++;
    } else if (userCheckOld_s == 1) {
      // Reply fields are "true", user ID and name; storing them through userDataSave lets later
      // logins skip this check.
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        if (s[0].Equals("true")) {
          userID = int.Parse(s[1]); name = s[2];
          userDataSave();
          return MyCGI.OK;
        } else {
          return MyCGI.NG;
        }
      } else if (w.wwwIsError()) {
        // Reset so the next call resends the request instead of polling the failed one.
        userCheckOld_s = 0;
        return MyCGI.ERROR;
      }
    }
    return MyCGI.WAIT;
  }

  public string userNew() {
    //新規ユーザ作成
    if (userNew_s == 0) {
      userNewDraw_on = true;
      userNew_coment = string.Empty;
      userNew_s++;
    } else if (userNew_s == 1) {
      float h = 96;
      // Top of the dialog band: with scHbase 480, (480 - 50 - 96) / 2 = 167, so the OK button sits
      // at y 228, the same rectangle userNewDraw paints.
      float pt = (MyDraw.scHbase - 50 - h) / 2;
      if (t.tap(new Rect(110, pt + 36 + 20 + 5, 100, 30))) {
        // The name comes from the text field bound in userNewDrawGUI.
        string postData = "new" + MyCGI.sep + deviceID + MyCGI.sep + userNew_name;
        w.www(URL + "user.cgi", postData);
        userNew_s++;

        userNew_coment = "アクセス中...";
        if (english) userNew_coment = "Loading...";
      }
    } else if (userNew_s == 2) {
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        // On "true" the ID is kept and step 999 reports OK on the following call; any other reply
        // is treated as a taken name, and the player goes back to step 1 to edit and tap again.
        if (s[0].Equals("true")) {
          userID = int.Parse(s[1]); name = userNew_name;
          userDataSave();
          userNew_s = 999;
        } else {
          userNew_coment = "同じ名前が他にあるので再入力して下さい。";
          if (english) userNew_coment = "There is same name. Please re input.";
          userNew_s = 1;
        }
      } else if (w.wwwIsError()) {
        userNewDraw_on = false;
        return MyCGI.ERROR;
      }
    } else if (userNew_s == 999) {
      userNewDraw_on = false;
      // Resetting to 0 lets userNew start over on a later call.
      userNew_s = 0;
      return MyCGI.OK;
    }
    return MyCGI.WAIT;
  }

  public void userNewDraw() {
    if (!userNewDraw_on) return;
    string message = string.Empty;
    float h = 96;
    float pt = (MyDraw.scHbase - 50 - h) / 2;
    // Dark band of height h centered in the dialog area, followed by the prompt, the status line
    // and the OK button.
    d.maku(pt + h / 2, h);

    message = "ランキングなどで使う名前を入力してください。";
    if (english) message = "Please input name for some ranking.";
    d.setColor(255, 255, 255);
    // lengthB(message) * 6 is used as the text width in base units, so subtracting it from scWbase
    // and halving centers the line.
    d.label(message, (MyDraw.scWbase - w.lengthB(message) * 6) / 2, pt + 5);
    if (userNew_coment.Length > 0) {
      d.label(userNew_coment, (MyDraw.scWbase - w.lengthB(userNew_coment) * 6) / 2, pt + 5 + 12);
    }

    d.setColorRect(60, 60, 60);
    d.fillRectRound(110, pt + 36 + 20 + 5, 100, 30);
    d.label("OK", 154, pt + 36 + 20 + 5 + 15 - 6);
  }

  public void userNewDrawGUI() {
    if (!userNewDraw_on) return;
    string message = string.Empty;
    float h = 96;
    float pt = (MyDraw.scHbase - 50 - h) / 2;
    // Converts the base-unit rectangle to screen pixels with MyDraw.scale and baseY; the field is
    // limited to 10 characters.
    userNew_name = GUI.TextField(new Rect((MyDraw.scWbase - 150) / 2 * MyDraw.scale, (pt + 5 + 36) * MyDraw.scale + MyDraw.baseY, 150 * MyDraw.scale, 20 * MyDraw.scale), userNew_name, 10);
  }

  public void userDataSave() {
    // Record layout is ID, deviceID and name, each followed by sep; userDataLoad reads back these
    // first three fields.
    string saves = string.Empty + userID + MyCGI.sep + deviceID + MyCGI.sep + name + MyCGI.sep;
    //ランダム文字ダミーを500入れる
    string s = "0123456789abcdefghijklmnopqrstuvwxyz()<>-+*/";
    // Appends 500 characters after the last separator, drawn from an alphabet that holds none of
    // the characters of sep.
    for (int i = 0; i < 500; i++) {
      string s2 = s.Substring(w.random(s.Length), 1);
      saves = saves + s2;
    }
    //保存
    w.savePrefAngo(userDataSaveName, saves);
  }

  public void userDataLoad() {
    string saves = w.loadPrefAngo(userDataSaveName);
    string[] s = w.split2(saves, MyCGI.sep);
    // Throws if the record has fewer than three fields or a non-numeric ID.
    userID = int.Parse(s[0]); deviceID = s[1]; name = s[2];
  }

  //======================================================================================

  public bool isLogin() {
    return loginok;
  }

  public string login() {
    //サーバにログインする
    string retstr = string.Empty;
    if (login_s == 0) {
      d.setFontSize(12);
      // The device identifier is read on every login, before the saved record or the server check
      // uses it; a loaded record then replaces it with the stored value.
      deviceID = SystemInfo.deviceUniqueIdentifier;

      //デバイス登録されているかチェック
      if (w.isSaveData(userDataSaveName)) {
        //あればロード
        userDataLoad();
        // A saved record skips the server check and new-user steps and goes straight to posting
        // the login.
        login_s = 3;
      } else {
        login_s = 1;  
      }
      
    } else if (login_s == 1) {
      retstr = userCheckOld();
      if (retstr.Equals(MyCGI.OK)) {
        login_s = 3;
      } else if (retstr.Equals(MyCGI.NG)) {
        login_s = 2;
      } else if (retstr.Equals(MyCGI.ERROR)) {
        // Errors and finished logins jump to 999, which returns END on the next call; only step 4
        // returns ERROR first.
        login_s = 999;
      }
    } else if (login_s == 2) {
      retstr = userNew();
      if (retstr.Equals(MyCGI.OK)) {
        login_s = 3;
      } else if (retstr.Equals(MyCGI.ERROR)) {
        login_s = 999;
      }
    } else if (login_s == 3) {
      // Login body: userID, deviceID, name and the app version, separated by sep.
      string postData = "login" + MyCGI.sep + userID + MyCGI.sep + deviceID + MyCGI.sep + name + MyCGI.sep + appliVersion;
      w.www(URL + "user.cgi", postData);
      login_s = 4;
    } else if (login_s == 4) {
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        if (s[0].Equals("true")) {
          // loginok records the outcome; the caller sees only END and must check isLogin.
          Debug.Log("ログイン完了"); loginok = true; login_s = 999;
        } else {
          Debug.Log("ログイン失敗"); loginok = false; login_s = 999;
        }
      } else if (w.wwwIsError()) {
        Debug.Log("ログインエラー");
        userNewDraw_on = false;
        login_s = 999;
        return MyCGI.ERROR;
      }
    } else if (login_s == 999) {
      userNewDraw_on = false;
      Debug.Log("ログイン処理終了");
      return MyCGI.END;
    }
    return MyCGI.WAIT;
  }

  //=========================================================
  //サーバランキング

  public string rankingAdd(string idd, int scoree) {
    return rankingAdd(idd, scoree, null);
  }

  public string rankingAdd(string idd, int scoree, string subdata) {
    //サーバのランキングにデータを登録する
    if (!loginok) return MyCGI.NG;

    if (rankingAdd_s == 0) {
      string postData = "add" + MyCGI.sep + idd + MyCGI.sep + userID + MyCGI.sep + scoree;
      // A non-empty subdata is sent as a fifth field.
      if (subdata != null && subdata.Length > 0) {
        postData = "add" + MyCGI.sep + idd + MyCGI.sep + userID + MyCGI.sep + scoree + MyCGI.sep + subdata;
      }
      w.www(URL + "ranking.cgi", postData);
      rankingAdd_s++;
      rankingAdd_result = false;
    } else if (rankingAdd_s == 1) {
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        if (s[0].Equals("true")) {
          rankingAdd_result = true;
        } else {
          rankingAdd_result = false; }
        // OK means the server answered; whether it accepted the score is kept in
        // rankingAdd_result.
        rankingAdd_s = 0;
        return MyCGI.OK;
      } else if (w.wwwIsError()) {
        rankingAdd_s = 0;
        return MyCGI.ERROR;
      }
    }
    return MyCGI.WAIT;
  }

  public string rankingList(string idd) {
    //ランキングの一覧を取得する
    if (!loginok) return MyCGI.NG;

    if (rankingList_s == 0) {
      string postData = "ranking" + MyCGI.sep + idd + MyCGI.sep + userID;
      w.www(URL + "ranking.cgi", postData);
      rankingList_s++;
    } else if (rankingList_s == 1) {
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        // Results are cleared only once a reply arrives, so rankingListGet keeps the previous
        // values while a request is pending.
        rankingList_rank = -1;
        rankingList_list = string.Empty;
        rankingList_score = -1;

        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        // Reply: own rank, own score, then either "false" or the entries, which are rejoined with
        // sep; fields 7, 120, a, b give rank 7, score 120 and list a + sep + b.
        rankingList_rank = int.Parse(s[0]);
        rankingList_score = int.Parse(s[1]);

        if (s[2].Equals("false")) {
          rankingList_list = "false";
        } else {
          for (int i = 2; i < s.GetLength(0); i++) {
            rankingList_list += s[i];
            if (i < s.GetLength(0) - 1) {
              rankingList_list += MyCGI.sep;
            }
          }
        }

        rankingList_s = 0;
        return MyCGI.OK;
      } else if (w.wwwIsError()) {
        rankingList_s = 0;
        return MyCGI.ERROR;
      }
    }
    return MyCGI.WAIT;
  }

  /// <summary>
  /// Returns rank, score and list as strings; -1 values mean no list has been fetched yet.
  /// </summary>
  public string[] rankingListGet() {
    string[] r = {
	rankingList_rank + string.Empty,
	rankingList_score + string.Empty,
	rankingList_list
    };
    return r;
  }

  public string rankingRank(string idd) {
    //自分のランキングの順位を取得する
    if (!loginok) return MyCGI.NG;

    if (rankingRank_s == 0) {
      string postData = "rank" + MyCGI.sep + idd + MyCGI.sep + userID;
      w.www(URL + "ranking.cgi", postData);
      rankingRank_s++;
    } else if (rankingRank_s == 1) {
      if (w.wwwIsEnd() && !w.wwwIsError()) {
        rankingRank_rank = -1; rankingRank_num = -1;
        string[] s = w.split2(w.wwwGetText(), MyCGI.sep);
        // "false" means no entry for this ranking and returns NG, with both values left at -1.
        if (s[0].Equals("false")) {
          //登録していない
          rankingRank_s = 0;
          return MyCGI.NG;
        } else {
          rankingRank_rank = int.Parse(s[0]); rankingRank_num = int.Parse(s[1]);
        }
        rankingRank_s = 0;
        return MyCGI.OK;
      } else if (w.wwwIsError()) {
        rankingRank_s = 0;
        return MyCGI.ERROR;
      }
    }
    return MyCGI.WAIT;
  }

  /// <summary>
  /// Own rank and the second reply field, or -1 for both until rankingRank returns OK.
  /// </summary>
  public int[] rankingRankGet() {
    int[] r = {
      rankingRank_rank, rankingRank_num
    };
    return r;
  }
}
