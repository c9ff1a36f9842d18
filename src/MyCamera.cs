/*
 * Fits a fixed 2:3 camera viewport to the screen with black bars and publishes the resulting scale
 * and offsets to MyDraw and MyTouch, which map base 320x480 coordinates to pixels. Start computes
 * the viewport first because setDraw reads the scale it sets. The static helpers convert screen
 * positions back to base units.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour {
  public static int setW = 0;
  public static int setH;

  public static int baseY, baseX;
  public static float scale;
  private Camera mycamera;

  //アスペクト比W:H
  public float aspect_x = 2;
  public float aspect_y = 3;
  //以下は必ず画面の高さより小さくする 320, 480で計算している
  //スケール計算があるのでそうなっているが、固定にすれば問題ない
  public int scWbase = 320;
  public int scHbase = 480;

  void Start() {
    //カメラのアスペクト比を2:3に設定する
    Rect bg = calcAspect(aspect_x, aspect_y);
    mycamera = gameObject.GetComponent<Camera>();
    mycamera.rect = bg;
    // The orthographic size and setW both become scWbase; setH is what getMousePos flips against.
    mycamera.orthographicSize = setW = scWbase; setH = scHbase;

    //描画を更新する
    setDraw();
  }

  void Update() {
  }

  public Rect calcAspect(float width, float height) {
    float aspect = width / height;
    float screenAspect = (float)Screen.width / Screen.height;
    float aspectRatio = screenAspect / aspect; //画面比 / アスペクト比 1
    Rect rect = new Rect(0, 0, 1, 1); //このサイズにアスペクト比に調整して返す

    // A 1080x1920 screen gives 0.5625 / 0.667 = 0.84375, so the viewport starts at y 0.078 with
    // height 0.844, baseY = 150 pixels and scale = 1080 / 320 = 3.375.
    if (1.0f > aspectRatio) {
      //画面が縦に長い場合は黒が上下に入る
      rect.x = 0.0f;
      rect.y = (1.0f - aspectRatio) / 2.0f;
      rect.width = 1.0f;
      rect.height = aspectRatio;
      baseY = (int)(rect.y  * Screen.height);
      scale = Screen.width * 1.0f / scWbase;
    } else {
      //画面が横に長い場合は黒が左右に入る
      float scalewidth = 1.0f / aspectRatio;
      rect.x = (1.0f - scalewidth) / 2.0f;
      rect.y = 0.0f;
      rect.width = scalewidth;
      rect.height = 1.0f;
      baseY = 0; baseX = (int)(rect.x * Screen.width);
      scale = Screen.height * 1.0f / scHbase;
    }
    return rect;
  }

  public void setDraw() {
    MyDraw.scWbase = scWbase; MyDraw.scHbase = scHbase;
    MyDraw.scW = Screen.width; MyDraw.scH = Screen.height;
    // moH works out equal to moW, since the base height cancels out.
    MyDraw.moW = MyDraw.scW / (scWbase * 1.0f);
    MyDraw.moH = (MyDraw.scW * (scHbase / (scWbase * 1.0f)))
      / (scHbase * 1.0f);
    MyDraw.baseY = (MyDraw.scH - MyDraw.scW * (scHbase / (scWbase * 1.0f)))
      / 2.0f;
    MyDraw.scale = scale;

    //tも変えちゃう 逆に注意
    MyTouch.scWbase = scWbase; MyTouch.scHbase = scHbase;
    MyTouch.scW = Screen.width; MyTouch.scH = Screen.height;
    MyTouch.moW = MyTouch.scW / (scWbase * 1.0f);
    MyTouch.moH =
      (MyTouch.scW * (scHbase / (scWbase * 1.0f))) / (scHbase * 1.0f);
    MyTouch.baseY = (MyTouch.scH - MyTouch.scW * (scHbase / (scWbase * 1.0f)))
      / 2.0f;
    MyTouch.baseY = baseY;
    MyTouch.scale = scale;
  }

  // ２Ｄ座標上を比率に合わせて補正
  public static Vector2 getPos(Vector2 v) {
    // Removes the bar offset and divides by scale; with baseX 0 and scale 3.375, an x of 675 maps
    // to base 200.
    Vector2 rv = new Vector2(v.x, v.y);
    rv.x -= baseX;
    rv.y -= baseY;
    rv.x /= scale;
    rv.y /= scale;

    return rv;
  }

  // 左上原点のマウスの位置
  public static Vector2 getMousePos() {
    Vector2 rv = getPos(Input.mousePosition);
    // Input.mousePosition has its origin at the bottom left, so y is flipped to a top-left origin.
    rv.y = setH - rv.y;// 上下反転
    return rv;
  }

  // ３Ｄ座標上をカメラに映る位置に変換
  public static Vector3 getPos3D(Vector2 v) {
    Vector3 rv = Vector3.zero;
    rv.x = v.x / setW - 0.5f;
    rv.y =  5 - (v.y / setH);
    return rv;
  }
}
