/*
 * Keeps string name/value pairs in a list, encoding ints, bools, bool arrays and string or int
 * arrays as text, and turns the whole set into one semicolon-joined string for saving and back.
 * set replaces any earlier entry with the same name, so each name holds one value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyHash {
  private List<string[]> data = new List<string[]>();

  //===================================================

  public void set(string name, string dd) {
    // Removing first means the new pair goes to the end of the list.
    data.RemoveAll(x => x[0].Equals(name));  //同じ名前は上書き
    string[] s = {name, dd};
    data.Add(s);
  }

  public void set(string name, int x) {
    set(name, string.Empty + x);
  }

  public void setB(string name, bool b) {
    int bb = 0;
    if (b) bb = 1;
    set(name, string.Empty + bb);
  }

  public void setB(string name, bool[] b) {
    string dd = string.Empty;
    for (int i = 0; i < b.GetLength(0); i++) {
      // Stored as a digit string, so true, false, true becomes "101"; getBA reads any nonzero
      // digit as true.
      if (b[i]) { dd += "1"; } else { dd += "0"; }
    }
    set(name, dd);
  }

  public void set(string name, string[] dd) {
    string save = string.Empty;
    for (int i = 0; i < dd.GetLength(0); i++) {
      // Elements are comma-joined and getsS and gets split them back, so an element holding a
      // comma would come back as two.
      save += dd[i];
      if (i < dd.GetLength(0) - 1) {
        save += ","; 
      }
    }
    set(name, save);
  }

  public void set(string name, int[] x) {
    string d = string.Empty;
    for (int i = 0; i < x.GetLength(0); i++) {
      d += string.Empty + x[i];
      if (i < x.GetLength(0) - 1) {
        d += ",";
      }
    }
    set(name, d);
  }

  public bool isName(string name) {
    string s = getS(name);
    if (s == null) { return false; } else { return true; }
  }

  public string getS(string name) {
    for (int i = 0; i < data.Count; i++) {
      string[] s = data[i];
      if (s[0].Equals(name)) {
        return s[1];
      }
    }
    return null;
  }

  public int get(string name) {
    // Throws when the name is missing, since getS returns null.
    return int.Parse(getS(name));
  }

  public bool getB(string name) {
    int x = get(name);
    if (x == 1) { return true; } else { return false; }
  }

  public bool[] getBA(string name) {
    string data = getS(name);
    if (data == null) return null;
    ArrayList ar = new ArrayList();
    for (int i = 0; i < data.Length; i++) {
      int x = int.Parse(data.Substring(i, 1));
      if (x == 0) { ar.Add(false); } else { ar.Add(true); }
    }
    bool[] b2 = new bool[ar.Count];
    for (int i = 0; i < b2.GetLength(0); i++) {
      b2[i] = (bool)(ar[i]);
    }
    return b2;
  }

  public string[] getsS(string name) {
    //dataの取得
    string data = string.Empty;
    for (int i = 0; i < this.data.Count; i++) {
      string[] s = this.data[i];
      if (s[0].Equals(name)) {
        data = s[1];
        break;
      }
    }
    //存在しないならnullを返す
    if (data == null || data.Length == 0) {
      // Unlike getS, an entry with an empty value also yields null here.
      return null;
    }
    return data.Split(new char[] {','});
  }

  public int[] gets(string name) {
    string data = getS(name);
    if (data == null) return null;
    string[] s = data.Split(new char[] {','});
    int[] b = new int[s.GetLength(0)];
    for (int i = 0; i < b.GetLength(0); i++) {
      b[i] = int.Parse(s[i]);
    }
    return b;
  }

  public string getSavesData() {
    string saves = string.Empty;
    for (int i = 0; i < data.Count; i++) {
      string[] s = data[i];
      // Layout is name;value;name;value, so names and values must not contain ';'.
      saves += s[0] + ";" + s[1];
      if (i < data.Count - 1) {
        saves += ";";
      }
    }
    return saves;
  }

  public void setSavesData(string dd) {
    data.Clear();
    string[] s = dd.Split(new char[] {';'});
    //data[i,0]=name,data[i,1]=d;
    for (int i = 0; i + 1 < s.GetLength(0); i += 2) {
      string[] ss = {s[i], s[i + 1]};
      data.Add(ss);
    }
  }
}
