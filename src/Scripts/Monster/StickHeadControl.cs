/*
 * Scores where the stick's head lands and records whether it lies on a platform.
 */
using UnityEngine;

public class StickHeadControl : MonoBehaviour
{
    private int addscore = 2;

    private bool iscenter;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("棍头" + collision.tag);
        if (collision.tag == "Center") {
            iscenter = true;
            UnitySingleton<DataMgr>.Instance.centerstreak++;
        }
        if (collision.tag == "Map") {
            // The bonus needs the Center trigger to fire before the Map trigger. With a streak of
            // 3, the score is 2 to the power of 3, which is 8. Landing off center resets the
            // streak and gives 1.
            UnitySingleton<DataMgr>.Instance.isfallmap = true;
            if (iscenter) {
                addscore = (int)System.Math.Pow(addscore, UnitySingleton<DataMgr>.Instance.centerstreak);
                UnitySingleton<GameMgr>.Instance.AddScore(addscore);
            } else {
                UnitySingleton<DataMgr>.Instance.centerstreak = 0;
                UnitySingleton<GameMgr>.Instance.AddScore(1);
            }
        } else if (collision.tag != "Player") {
            // Touching anything other than a platform or the player marks the landing as a miss.
            UnitySingleton<DataMgr>.Instance.isfallmap = false;
        }
    }
}
