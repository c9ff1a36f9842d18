/*
 * Copies the configured sorting order and sorting layer ID onto the single renderer and onto every
 * renderer in the array once, in Start.
 */
using UnityEngine;

public class MyGOPriority : MonoBehaviour {
  public Renderer rend;
  [Tooltip("複数のオブジェクトに一括指定する場合はこっちを使う")]
  public Renderer[] rends;
  public int sortingOrder = 0;
  public int sortingLayer = 0;

  void Start() {
    if (rend != null) {
      rend.sortingOrder = sortingOrder;
      rend.sortingLayerID = sortingLayer;
    }
    if (rends != null) {
      foreach(Renderer r in rends) {
        r.sortingOrder = sortingOrder;
        r.sortingLayerID = sortingLayer;
      }
    }
  }

  void Update() {
  }
}
