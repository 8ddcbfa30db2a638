/*
 * Turns the press and release of a UI button into the stick's growth and release, checked every
 * fixed step.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour
{
    private bool isdown;

    private bool isup;

    private bool isright;

    private void Start()
    {
        if (name == "Button_Right") {
            isright = true;
        } else {
            isright = false;
        }
    }

    private void FixedUpdate()
    {
        // While the button is held, the stick grows each step, but only while DataMgr.cancreate
        // allows it.
        if (isdown && !isup) {
            if (UnitySingleton<DataMgr>.Instance.cancreate) {
                UnitySingleton<GameMgr>.Instance.InitStick();
            }
        } else if (isdown && isup) {
            if (UnitySingleton<DataMgr>.Instance.cancreate) {
                // FallStick clears cancreate, so no stick grows again until the player finishes
                // walking.
                UnitySingleton<GameMgr>.Instance.FallStick(1);
            }
            // Both flags are cleared even when cancreate blocked the release, so every press
            // begins fresh.
            isdown = false;
            isup = false;
        }
    }

    public void Up()
    {
        isup = true;
        Debug.Log("up");
    }

    public void Down()
    {
        isdown = true;
        Debug.Log("down");
    }
}
