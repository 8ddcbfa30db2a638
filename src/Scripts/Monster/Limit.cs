/*
 * Stops the map scrolling when the player comes back into this trigger after leaving it once.
 */
using UnityEngine;

public class Limit : MonoBehaviour
{
    private bool ismove;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // ismove starts false, so an entry before the first exit does not stop the map.
        if (collision.tag == "Player" && ismove) {
            UnitySingleton<GameMgr>.Instance.ismapmove = false;
            ismove = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player") {
            ismove = true;
        }
    }
}
