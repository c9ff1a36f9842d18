/*
 * Runs a scene-change fade: start spawns a persistent overlay from a Resources prefab, whose OnGUI
 * darkens a black full-screen texture, loads nextScene at the midpoint, then fades back in and
 * destroys itself. isActive reports true from start until the fade-in ends.
 */
using UnityEngine;
using System;

public class MyFade : MonoBehaviour {
  [Tooltip("フェード開始から終了までのフレーム数")]
  public int fadeFrame = 30;

  private static bool active = false;
  private static string nextScene = string.Empty;

  private MyDraw d;
  private Texture2D tex;

  private float time = 0;
  private int frameC = 0;
  private float alpha = 0;
  private float alphaFlip = -1;
  private float alphaSpeed;

  private int count = 10;

  public Texture2D nowloading;

  void Awake() {
    d = gameObject.AddComponent<MyDraw>();

    tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
    tex.SetPixel(0, 0, Color.black);
    tex.Apply();

    // fadeFrame 30 gives 1 / 15 per frame, so each half takes 15 repaints.
    alphaSpeed = 1.0f / (fadeFrame / 2);
    DontDestroyOnLoad (gameObject);
  }

  //---------設定値------------start
  //フェード用プレハブを作る。本スクリプトをアタッチした
  //ゲームオブジェクトにする。Resourcesフォルダ下に保存
  //同名のシーンが存在しないと機能しない。大文字小文字、
  //先頭末尾の半角スペースを含めて名前の不一致が無いようにする

  public static void start(string nextScenee) {
    //フレーム数はプレハブ側で調整させる
    nextScene = nextScenee;
    MyWork w = new MyWork();
    GameObject g = (GameObject)GameObject.Instantiate((GameObject)(w.loadR("Prefabs/Fade")));
    active = true;
  }
  //---------設定値------------end

  public static bool isActive() {
    return active;
  }

  void Update() {
  }

  void OnGUI() {
    // The first nine OnGUI calls are skipped before any drawing.
    count--;
    if (count > 0) return;
    if (Event.current.type.Equals(EventType.Repaint)) {
      d.drawScaled(tex, -1, -1,
          MyCamera.setW + 10, MyCamera.setH + 10, alpha);
      frameC++;
      // While alphaFlip is -1 alpha rises toward black; after the midpoint it becomes 1 and alpha
      // falls.
      alpha -= alphaSpeed * alphaFlip;

      if (alpha < 0) alpha = 0;
      if (alpha > 1) alpha = 1;

      if (frameC >= fadeFrame / 2f) {
        if (alphaFlip == -1) { //切り替えるのはここ
          d.draw(nowloading,
              (MyCamera.setW - nowloading.width) / 2, 
              (MyCamera.setH - nowloading.height) /2);

          //シーンを間接参照してすり抜ける
          Application.LoadLevel(nextScene);
        }
        if (alphaFlip == 1) {
          active = false;
          Destroy(gameObject);
        }
        frameC = 0;
        alphaFlip *= -1;
      }
    }
  }
}
