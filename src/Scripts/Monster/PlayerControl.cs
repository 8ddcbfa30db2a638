/*
 * Walks the player toward a target and then either advances the game or ends it, based on where
 * the stick landed.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private Transform target;

    private Animator playanim;

    private bool ismove;

    public bool isfall;

    private float movespeed = 2f;

    private void Start()
    {
        isfall = false;
        playanim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (ismove) {
            transform.Translate(new Vector3(1f, 0f, 0f) * Time.fixedDeltaTime * movespeed);
            // The player stops 0.2 units short of the target's x position. A landing on a platform
            // starts the map scroll and spawns the next platform. A stick that missed calls
            // FallStick(0), which ends the round.
            if (transform.position.x >= target.transform.position.x - 0.2) {
                ismove = false;
                playanim.SetBool("run", false);
                if (UnitySingleton<DataMgr>.Instance.isfallmap) {
                    UnitySingleton<DataMgr>.Instance.isfallmap = false;
                    UnitySingleton<GameMgr>.Instance.ismapmove = true;
                    UnitySingleton<GameMgr>.Instance.CreateMap();
                } else {
                    UnitySingleton<GameMgr>.Instance.FallStick(0);
                }
                // Allows the next stick to grow in either case.
                UnitySingleton<DataMgr>.Instance.cancreate = true;
            }
        }
        // Set by GameMgr on a miss, and it moves the player downward at the walking speed.
        if (isfall) {
            transform.Translate(new Vector3(0f, -1f, 0f) * Time.fixedDeltaTime * movespeed);
        }
    }

    public void PlayerMove(Transform thetarget)
    {
        ismove = true;
        playanim.SetBool("run", true);
        target = thetarget;
    }
}
