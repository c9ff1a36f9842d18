/*
 * Holds a resource text table that MyWork loads split on semicolons or tabs, and looks up cells by
 * the integer ID in column 0 or by row index.
 */
using UnityEngine;

public class MyDataLib {
  public string[,] data = null;

  private MyWork w = new MyWork();

  public MyDataLib() {
  }

  public MyDataLib(string name) {
    load(name);
  }

  public void load(string name) {
    data = w.loadRTextData(name, ";");
  }

  public void loadT(string name) {
    data = w.loadRTextData(name, "\t");
  }

  public string getS(int idd, int index) {
    // Linear scan that returns the first row whose column 0 matches, or null; get and getF then
    // throw on that null.
    for (int i = 0; i < data.GetLength(0); i++) {
      if (int.Parse(data[i, 0]) == idd) {
        return data[i, index];
      }
    }
    return null;
  }

  public int get(int idd, int index) {
    return int.Parse(getS(idd, index));
  }

  public float getF(int idd, int index) {
    return float.Parse(getS(idd, index));
  }

  public string getSindex(int index, int index2) {
    return data[index, index2];
  }

  public int getIndex(int index, int index2) {
    return int.Parse(getSindex(index, index2));
  }

  public bool isID(int idd) {
    for (int i = 0; i < data.GetLength(0); i++) {
      if (int.Parse(data[i, 0]) == idd) {
        return true;
      }
    }
    return false;
  }
}
