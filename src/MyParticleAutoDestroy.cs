/*
 * Destroys its object when a positive time runs out, and, checking every 30 frames, when its
 * ParticleSystem has stopped playing and the object has no children.
 */
using UnityEngine;

public class MyParticleAutoDestroy : MonoBehaviour {
  [Tooltip("ループの時に自動で削除する時間秒")]
    public float time;

  private ParticleSystem particle;
  private bool loop_del;
  private int skipC;

  void Start() {
    particle = gameObject.GetComponent<ParticleSystem>();
    if (time > 0) loop_del = true;
  }

  void Update() {
    //loopの時の自動削除
    if (loop_del) {
      time -= Time.deltaTime;
      if (time <= 0) {
        Destroy(gameObject);
      }
    }

    //非loopでaliveのfalseの場合対象は子を見るか
    skipC++;
    // The stop check runs only on every 30th frame.
    if (skipC < 30) return;
    skipC = 0;
    if (particle != null && !particle.isPlaying) {
      del();
    }
  }

  private void del() {
    if (gameObject.transform.childCount < 1) {
      Destroy(gameObject);
    }
  }
}
