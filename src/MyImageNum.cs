/*
 * Draws integers from a strip texture holding digits 0 to 9 in ten equal-width cells, copying one
 * cell per digit.
 */
using UnityEngine;

public class MyImageNum : MonoBehaviour {
  private Texture img;
  private MyWork w = new MyWork();
  private MyDraw d = new MyDraw();

  void Start() {
  }

  void Update() {
  }

  public void load(string name) {
    img = (Texture)(w.loadR(name));
  }

  public void draw(int num, float x, float y) {
    string str = string.Empty + num;
    int length = str.Length;
    int basew = img.width / 10;
    for (int i = 0; i < length; i++) {
      int n = int.Parse(str.Substring(i, 1));
      d.drawCopy(img, x + basew * i, y, 0 + basew * n, 0, 
          basew, img.height); 
    }
  }

  public void draw(int num, float x, float y, int keta) {
    string str = string.Empty + num;
    int length = str.Length;
    int basew = img.width / 10;
    for (int i = 0; i < keta; i++) {
      // Right-aligns in keta slots: 42 with keta 5 leaves slots 0 to 2 empty and draws 4 and 2 in
      // slots 3 and 4; longer numbers show only their last keta digits.
      if (keta - i > length) { continue; }
      int n = int.Parse(str.Substring(length - (keta - i), 1));
      d.drawCopy(img, x + basew * i, y, 0 + basew * n, 0,
          basew, img.height);
    }
  }

  //maeure
  public void drawZero(int num, float x, float y, int keta) {
    string str = string.Empty + num;
    int length = str.Length;
    int basew = img.width / 10;
    for (int i = 0; i < keta; i++) {
      int n = 0;
      // Same as the keta version, but empty leading slots draw digit 0, so 42 becomes 00042.
      if (keta - i > length) { } 
      else { n = int.Parse(str.Substring(length - (keta - i), 1)); }
      d.drawCopy(img, x + basew * i, y, 0 + basew * n, 0,
          basew, img.height);
    }
  }
}
