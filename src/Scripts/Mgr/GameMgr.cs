/*
 * Runs a round of a stick-bridging game. Holding a button grows a stick on the current platform,
 * and releasing it drops the stick. If the stick's head lands on the next platform, the player
 * walks across, the map scrolls and a new platform is spawned. Otherwise the player walks to the
 * stick's end and falls, and the round ends. mapindex picks the platform the player stands on, and
 * the flags in DataMgr coordinate the player, stick and buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMgr : UnitySingleton<GameMgr>
{
    public GameObject map;

    public GameObject mappos;

    public GameObject mapprefab;

    public GameObject playerpos;

    public GameObject playerprefab;

    private GameObject player;

    public GameObject stickprefab;

    public GameObject stickpos;

    private GameObject stick;

    public Text curscore_text_game;

    public Text bestscore_text_game;

    public Text curscore_text_over;

    public Text bestscore_text_over;

    private int mapindex;

    private bool initstick;

    public bool ismapmove;

    /// <summary>
    /// Starting local position of the map, captured once so that every restart can scroll it back.
    /// </summary>
    private Vector3 mapv;

    private float stickscale = 1f;

    /// <summary>
    /// Running x offset for new platforms, reset to -3 at every start.
    /// </summary>
    private float mapposition = -3f;

    private float mapmovespeed = 2f;

    private void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // Must be read before the first GameStart, because GameStart writes this value back.
        mapv = map.GetComponent<RectTransform>().localPosition;
        GameStart();
    }

    private void FixedUpdate()
    {
        if (ismapmove) {
            map.transform.Translate(new Vector3(-1f, 0f, 0f) * Time.fixedDeltaTime * mapmovespeed);
        }
    }

    public void GameStart()
    {
        // Removes the player, sticks and platforms left from the last round by tag before new ones
        // are created.
        Object.Destroy(GameObject.FindGameObjectWithTag("Player"));
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Stick")) {
            Object.Destroy(obj);
        }
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Map")) {
            Object.Destroy(obj);
        }
        map.GetComponent<RectTransform>().localPosition = mapv;
        mapposition = -3f;
        mapindex = 0;
        // The first platform is created while mapindex is 0, so it becomes the starting platform
        // that InitStick and PlayerMove index as child 0 of mappos.
        player = Object.Instantiate(playerprefab, playerpos.transform);
        CreateMap();
        UnitySingleton<DataMgr>.Instance.curscore = 0;
        UnitySingleton<DataMgr>.Instance.centerstreak = 0;
        // Adding 0 only refreshes the score labels after the reset.
        AddScore(0);
        UnitySingleton<DataMgr>.Instance.isfallmap = false;
        UnitySingleton<DataMgr>.Instance.cancreate = true;
    }

    /// <summary>
    /// Called every fixed step while the button is held. The first call creates the stick on the
    /// current platform and moves it under stickpos, and each call adds 0.2 to its height scale, so
    /// the first step gives 1.2 and the third gives 1.6.
    /// </summary>
    public void InitStick()
    {
        if (!initstick) {
            initstick = true;
            stickscale = 1f;
            stick = Object.Instantiate(stickprefab, mappos.transform.GetChild(mapindex).GetChild(0).transform);
            stick.transform.parent = stickpos.transform;
        }
        stickscale += 0.2f;
        stick.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f * stickscale, 1f);
        // Child 0 is given the inverse scale so that it keeps its size while the stick stretches.
        stick.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1f, 1f / stickscale, 1f);
    }

    /// <summary>
    /// Receives 1 when the button is released, which starts the stick's fall. Any other value means
    /// the player has walked onto a stick that missed: the stick tips further, the player drops and
    /// the game-over screen shows with the best score saved.
    /// </summary>
    public void FallStick(int a)
    {
        initstick = false;
        UnitySingleton<DataMgr>.Instance.cancreate = false;
        if (a == 1) {
            stick.GetComponent<StickControl>().isfall = true;
            return;
        }
        stick.GetComponent<StickControl>().isover = true;
        player.GetComponent<PlayerControl>().isfall = true;
        UnitySingleton<CanvasMgr>.Instance.GameOver();
        UpdateScore();
    }

    public void PlayerMove()
    {
        // Moves to the next platform, which PlayerControl spawns only after a successful landing.
        mapindex++;
        if (UnitySingleton<DataMgr>.Instance.isfallmap) {
            // On a successful landing the player walks to the next platform's child 0. Otherwise
            // the player walks only to the stick's end.
            player.GetComponent<PlayerControl>().PlayerMove(mappos.transform.GetChild(mapindex).GetChild(0).transform);
        } else {
            player.GetComponent<PlayerControl>().PlayerMove(stick.transform.GetChild(0));
        }
    }

    public void CreateMap()
    {
        GameObject newmap = Object.Instantiate(mapprefab, mappos.transform);
        // Each platform is 1.5 to 4 units to the right of the previous one, so the first is placed
        // between -1.5 and 1.
        mapposition += Random.Range(1.5f, 4f);
        newmap.transform.position += new Vector3(mapposition, 0f, 0f);
        float mapscale = Random.Range(0.3f, 1f);
        newmap.GetComponent<RectTransform>().localScale = new Vector3(mapscale, 1f, 1f);
        // Child 1 is given the inverse width scale so that it keeps its width whatever the
        // platform's width is. At a scale of 0.5 it is given 2.
        newmap.transform.GetChild(1).GetComponent<RectTransform>().localScale = new Vector3(1f / mapscale, 1f, 1f);
    }

    public void AddScore(int addscore)
    {
        Debug.Log("+++" + addscore);
        UnitySingleton<DataMgr>.Instance.curscore += addscore;
        curscore_text_game.text = string.Format("得分：{0}", UnitySingleton<DataMgr>.Instance.curscore);
        // Shows the current score as the best while it exceeds the saved best, but nothing is
        // saved until UpdateScore runs.
        if (UnitySingleton<DataMgr>.Instance.curscore > UnitySingleton<DataMgr>.Instance.bestscore) {
            bestscore_text_game.text = string.Format("最高分：{0}", UnitySingleton<DataMgr>.Instance.curscore);
        } else {
            bestscore_text_game.text = string.Format("最高分：{0}", UnitySingleton<DataMgr>.Instance.bestscore);
        }
    }

    /// <summary>
    /// Shows the final score on the game-over panel and writes a new record to PlayerPrefs only
    /// when it beats the stored one.
    /// </summary>
    public void UpdateScore()
    {
        curscore_text_over.text = string.Format("得分：{0}", UnitySingleton<DataMgr>.Instance.curscore);
        if (UnitySingleton<DataMgr>.Instance.curscore > UnitySingleton<DataMgr>.Instance.bestscore) {
            UnitySingleton<DataMgr>.Instance.bestscore = UnitySingleton<DataMgr>.Instance.curscore;
            PlayerPrefs.SetInt("bestscore", UnitySingleton<DataMgr>.Instance.bestscore);
        }
        Debug.Log("bestaa" + UnitySingleton<DataMgr>.Instance.bestscore);
        bestscore_text_over.text = string.Format("最高分：{0}", UnitySingleton<DataMgr>.Instance.bestscore);
    }
}
