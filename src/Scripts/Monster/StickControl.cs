/*
 * Tips the stick clockwise once it has been released, then hands control to the player.
 */
using UnityEngine;

public class StickControl : MonoBehaviour
{
    private Vector3 thepoint;

    public bool isfall;

    public bool isover;

    /// <summary>
    /// 0.6 seconds at 150 degrees per second turns the stick through 90 degrees, laying it flat.
    /// </summary>
    private float falltime = 0.6f;

    private float fallspeed = 150f;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        if (isfall) {
            falltime -= Time.fixedDeltaTime;
            if (falltime > 0f) {
                transform.Rotate(new Vector3(0f, 0f, -fallspeed * Time.deltaTime));
            } else {
                isfall = false;
                falltime = 0.6f;
                // The timer is reset before the walk starts, so the same stick can tip again after
                // a miss.
                UnitySingleton<GameMgr>.Instance.PlayerMove();
            }
        }
        // After a miss, the stick turns another 90 degrees so that it hangs downward.
        if (isover) {
            falltime -= Time.fixedDeltaTime;
            if (falltime > 0f) {
                transform.Rotate(new Vector3(0f, 0f, -fallspeed * Time.deltaTime));
            } else {
                isover = false;
                falltime = 0.6f;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
