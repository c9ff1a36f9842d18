/*
 * Plays one sound effect from the battle Magic sound folder when the object starts, using the
 * inspector's seName; Update does nothing.
 */
using UnityEngine;
using Game;

namespace Battle.Ef.Magic
{
    //戦闘でのSEを鳴らす
    public class SoundEffect : MonoBehaviour
    {
        GameData gd;
        public string seName = string.Empty;
        // Use this for initialization
        void Start()
        {
            gd = GameObject.Find("GameData").GetComponent<GameData>();
            gd.s.se("sound/se/Game/Magic/" + seName);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
