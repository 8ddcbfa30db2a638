/*
 * Holds the score and round flags that the game manager, player, stick and buttons read and write
 * between them.
 */
using UnityEngine;

public class DataMgr : UnitySingleton<DataMgr>
{
    public int curscore;

    public int bestscore;

    public bool isfallmap;

    public bool cancreate;

    public int centerstreak;

    private void Awake()
    {
        base.Awake();
        // PlayerPrefs.GetInt returns 0 when no best score has been saved yet.
        bestscore = PlayerPrefs.GetInt("bestscore");
        Debug.Log("best" + bestscore);
    }
}
