/*
 * Caches the MapChara on the same object and its type at Start; the two ranges are inspector
 * values, and Update is empty.
 */
using UnityEngine;

public class BattleChara : MonoBehaviour
{
    MapChara mchara;
    MapChara.Type mtype;
    MyWork w = new MyWork();

    //プレイヤー用
    [Tooltip("半径")]
    public float attack_range = 1f;//攻撃を攻撃と認識する距離


    //敵用
    public float look_range = 5f;//監視範囲

    void Start()
    {
        mchara = gameObject.GetComponent<MapChara>();
        mtype = mchara.type;
    }

    void Update()
    {
    }

}
