using UnityEngine;

public class ButtonEvent : MonoBehaviour
{
    private bool isdowm;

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
        if (isdowm && !isup) {
            if (UnitySingleton<DataMgr>.Instance.cancrete) {
                UnitySingleton<GameMgr>.Instance.InitStick();
            }
        } else if (isdowm && isup) {
            if (UnitySingleton<DataMgr>.Instance.cancrete) {
                UnitySingleton<GameMgr>.Instance.FallStick(1);
            }
            isdowm = false;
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
        isdowm = true;
        Debug.Log("down");
    }
}
