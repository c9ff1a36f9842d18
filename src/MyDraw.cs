/*
 * Draws textures, filled rectangles and text in a 320x480 base coordinate space, converting each
 * position with the static moW, moH and baseY that MyCamera.setDraw fills in. Texture methods use
 * Graphics.DrawTexture, while fills and labels use GUI calls and so belong in OnGUI. Optional
 * alpha goes through one shared material whose tint is reset on each call, and fills reuse one 1x1
 * texture recolored each time, so the last color or alpha set applies to the next draw.
 */
using UnityEngine;

public class MyDraw : MonoBehaviour {
  public static int scWbase = 320;
  public static int scHbase = 480;

  public static int scW, scH;
  public static float moW, moH, baseY, scale;

  /// <summary>
  /// Loaded lazily by makeAlpha and shared by every alpha draw.
  /// </summary>
  private Material m; //透明度用

  private Color fillRectColor;
  private Texture2D texBack; //塗り用　使い回す

  private MyWork w = new MyWork();

  //GUIStyleはここのスタック Startで必要になる
  GUIStyle style = new GUIStyle();

  void Start() {
    // Font size depends on moW, so it is zero if this runs before MyCamera.setDraw.
    setFontSize(12);
    GUIStyleState state = new GUIStyleState();
    state.textColor = new Color(255, 255, 255);
    style.normal = state;
  }

  void Update() {
  }

  //========================================================
  //一枚絵

  public void draw(Texture img, float x, float y) {
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          img.width * moW, img.height * moH), img);
  }

  //alpha付き
  public void draw(Texture img, float x, float y, float a) {
    makeAlpha(a);
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          img.width * moW, img.height * moH), img, m);
  }

  public void drawScaled(Texture img, float x, float y, float w, float h) {
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          w * moW, h * moH), img);
  }

  //alpha付き
  public void drawScaled(Texture img, float x, float y,
      float w, float h, float a) {
    makeAlpha(a);
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          w * moW, h * moH), img, m);
  }

  public void drawScaledC(Texture img, float x, float y,
      float scalee) {
    // Size is computed before positioning so that x and y mark the image center.
    float w = img.width * moW * scalee;
    float h = img.height * moH * scalee;

    Graphics.DrawTexture(
        new Rect(x * moW - w / 2, y * moH + baseY - h / 2,
          w, h), img);
  }

  //alpha付き
  public void drawScaledC(Texture img, float x,
      float y, float scalee, float a) {
    makeAlpha(a);
    float w = img.width * moW * scalee;
    float h = img.height * moH * scalee;

    Graphics.DrawTexture(
        new Rect(x * moW - w / 2, y * moH + baseY - h / 2,
          w, h), img, m);
  }

  public void drawCopy(Texture img, float x, float y,
      float ox, float oy, float ow, float oh) {
    // The source rectangle is in normalized texture coordinates with a bottom-left origin, so the
    // pixel area is flipped: in a 100-pixel-tall image, oy 20 and oh 30 start at v = (100 - 20 -
    // 30) / 100 = 0.5. The zero borders disable border stretching.
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          ow * moW, oh * moH), img, new Rect(ox / img.width,
            (img.height - oy - oh) / img.height,
            ow / img.width, oh / img.height), 0, 0, 0, 0);
  }

  //透過
  public void drawCopy(Texture img, float x, float y,
      float ox, float oy, float ow, float oh, float a) {
    makeAlpha(a);
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          ow * moW, oh * moH), img,
        new Rect(ox / img.width, (img.height - oy - oh) / img.height,
      ow / img.width, oh / img.height), 0, 0, 0, 0, m);
  }

  public void drawCopyScaled(Texture img, float x, float y,
      float w, float h, float ox, float oy, float ow, float oh) {
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          w * moW, h * moH), img,
        new Rect(ox / img.width, (img.height - oy - oh) / img.height,
      ow / img.width, oh / img.height), 0, 0, 0, 0);
  }

  //透過
  public void drawCopyScaled(Texture img, float x, float y,
      float w, float h, float ox, float oy, float ow, float oh, float a) {
    makeAlpha(a);
    Graphics.DrawTexture(
        new Rect(x * moW, y * moH + baseY,
          w * moW, h * moH), img,
        new Rect(ox / img.width, (img.height - oy - oh) / img.height,
      ow / img.width, oh / img.height), 0, 0, 0, 0, m);
  }

  //=========================
  //四角型塗り

  public void setColorRect(int r, int g, int b) {
    fillRectColor = makeColor(r, g, b);
  }

  public void setColorRect(int r, int g, int b, float a) {
    fillRectColor = makeColor(r, g, b, a);
  }

  //2つあるのはサイズ反映が違う
  public void fillRect(float x, float y, float w, float h) {
    // SetPixel and Apply upload the current fill color to the shared 1x1 texture, which
    // GUI.DrawTexture stretches over the rectangle.
    if (texBack == null) texBack = new Texture2D(1, 1);
    texBack.SetPixel(0, 0, fillRectColor);
    texBack.Apply();

    GUI.DrawTexture(
        new Rect(x * moW, y * moH + baseY, w * moW, h * moH), texBack);
  }

  public void fillRect2(float x, float y, float w, float h) {
    if (texBack == null) texBack = new Texture2D(1, 1);
    texBack.SetPixel(0, 0, fillRectColor);
    texBack.Apply();

    // Makes the texture the background of the shared GUI.skin box style, which then applies to
    // other GUI.Box calls too.
    GUI.skin.box.normal.background = texBack;
    GUI.Box(new Rect(x * moW, y * moH + baseY, w * moW, h * moH), GUIContent.none);
  }

  //====================================
  //透明度
  //マテリアルは外部から作る

  private void makeAlpha(float a) {
    if (m == null) {
      // The material comes from a resource; its _TintColor alpha sets the opacity of the draw,
      // with a white tint.
      m = (Material)(w.loadR("mydraw_imgalpha"));
    }
    Color col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    col.a = a;
    m.SetColor("_TintColor", col);
  }

  //=====================
  //form

  public Color makeColor(int r, int g, int b) {
    // Maps 0 to 255 channel values to 0 to 1; 60 becomes about 0.235.
    return new Color((1.0f / 255) * r, (1.0f / 255) * g,
        (1.0f / 255) * b);
  }

  public Color makeColor(int r, int g, int b, float a) {
    return new Color((1.0f / 255) * r, (1.0f / 255) * g,
        (1.0f / 255) * b, a);
  }

  //========================

  public void setFontSize(int x) {
    // Scales the base size to pixels: 12 at moW 3.375 gives 40.
    style.fontSize = (int)(x * moW);
  }

  public void setColor(int r, int g, int b) {
    // Replaces the whole normal style state, so the label color persists until the next call.
    GUIStyleState state = new GUIStyleState();
    state.textColor = makeColor(r, g, b);
    style.normal = state;
  }

  public void label(string str, float x, float y) {
    GUI.Label(new Rect(x * moW, y * moH + baseY, 0, 0), str, style);
  }

  //モーダルウインドウ暗幕
  public void maku(float cy, float h) {
    // A 70% black band centered on cy, plus 1-unit lines one unit above and below it across the
    // full base width.
    setColorRect(0, 0, 0, 0.7f);
    fillRect(0, cy - h / 2, scWbase, h);
    fillRect(0, cy - h / 2 - 2, scWbase, 1);
    fillRect(0, cy + h / 2 + 1, scWbase, 1);
  }

  public void fillRectRound(float x, float y, float w, float h) {
    // Three fills leave the four corner pixels empty, giving a 1-unit rounded look.
    fillRect(x + 1, y, w - 2, 1);
    fillRect(x, y + 1, w, h - 2);
    fillRect(x + 1, y + h - 1, w - 2, 1);
  }
}
