/*
 * Runs each turn as a state machine held in the static STATE_GAME. State 0 waits for a press, 1
 * grows a stick while it is held, 2 lets it fall, 3 walks the hero, 4 scrolls the world back after
 * a landing, and 5 drops the hero after a miss. Sticks are kept in the static arr_stick and bars
 * in BarController.arr_bars, and both shift with the walls so the hero ends near x = -3. Other
 * scripts read STATE_GAME, and UIMainManager resets it along with the stick list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameController : MonoBehaviour {

    //游戏状态
    public static int STATE_GAME = 0;
    //存放stick的ArrayList
    public static System.Collections.ArrayList arr_stick;

    //和ui相关的
    public Text txt_score;
    //预设的棍子
    public GameObject p_stick;
    //忍者
    public Transform tran_hero;
    //障碍物管理
    public GameObject go_barController;

    private float distance;
    //创建出的木棍
    private GameObject stick;
    //木棍长度变长的级别
    private float scaleLevel;
    //忍者一开始的台子  是最右边的那个台子
    public GameObject bar_right;
    /// <summary>
    /// Target bar for the next crossing; checkPosition replaces it with a listed bar that lies
    /// further right.
    /// </summary>
    public GameObject bar_randFirst;
    //控制忍者是否移动到合适的台子
    private bool isSuccess;
    //忍者应该移动到的位置
    private float moveToX;
    private BarController barController;
    private GameObject[] walls;
    /// <summary>
    /// Cap on the stick's y scale. It grows 0.4 per frame from 1, so it stops after about 200
    /// frames, whatever the frame rate.
    /// </summary>
    private float MaxLevel = 81f;
    public static float LEFT_SPEED = 5;
    /// <summary>
    /// Static initialisers run in textual order, so this takes LEFT_SPEED's value of 5 once; later
    /// changes to LEFT_SPEED do not carry over.
    /// </summary>
    public static float RIGHT_SPEED = LEFT_SPEED;
    void Start () {
        //游戏一开始是等待触摸的状态
        STATE_GAME = 0;
        arr_stick = new System.Collections.ArrayList();
        //找到名字是wall的物体  用来进行位移
        walls = GameObject.FindGameObjectsWithTag("wall");
        barController = go_barController.GetComponent<BarController>();

        //游戏开始时第一个台子 是随机产生的
        bar_randFirst.transform.localPosition = new Vector3(Random.Range(-1.2f, 3.6f), -6.5f, 0);
    }

    void Update () {
        txt_score.text = GameScore.instance().score.ToString();
        if (STATE_GAME == 0) {
            //等待触摸
            if (Input.GetMouseButtonDown(0)) {
                OnTouchDown();
                // The grow sound loops while the stick is growing; looping is switched off when
                // the button is released.
                UIMainManager.instance.audioMain.loop = true;
                UIMainManager.instance.PlaySoundIndex(0);
            }
        } else if (STATE_GAME == 1) {
            //正在变长
            Vector3 scale = stick.transform.localScale;
            //判断最大长度
            if (scaleLevel < MaxLevel) {
                scaleLevel+=0.4f;
            }

            scale.y = scaleLevel;
            stick.transform.localScale = scale;
            if (Input.GetMouseButtonUp(0)) {
                STATE_GAME = 2;
                UIMainManager.instance.audioMain.loop = false;
            }
        } else if (STATE_GAME == 2) {
            //棍子倒下   缓缓
            stick.transform.rotation = Quaternion.Slerp(stick.transform.rotation, Quaternion.Euler(0, 0, -90), Time.deltaTime * 8);
            // Slerp only approaches -90 (z = 270), so the fall counts as done at 270.01. z reads
            // just under 360 after the first step and drops toward 270. checkPosition leaves state
            // 2, so this branch fires once.
            if (stick.transform.rotation.eulerAngles.z <= 270.01f)
            {
                UIMainManager.instance.PlaySoundIndex(1);
                checkPosition();
            }
        } else if (STATE_GAME == 3) {
            //忍者移动
            tran_hero.localPosition = Vector3.MoveTowards(tran_hero.localPosition, new Vector3(moveToX, tran_hero.localPosition.y, tran_hero.localPosition.z), Time.deltaTime * RIGHT_SPEED);
            // Reaching moveToX ends the walk: a landing goes on to scrolling and a miss to
            // falling.
            if (tran_hero.localPosition.x >= moveToX) {
                if (isSuccess) {
                    UIMainManager.instance.PlaySoundIndex(2);
                    distance = tran_hero.localPosition.x + 3;
                    //忍者搭棍子成功
                    STATE_GAME = 4;
                } else {
                    STATE_GAME = 5;
                }
            }
        } else if (STATE_GAME == 4) {
            //地图背景回退 世界跟着回退
            float last = tran_hero.localPosition.x;
            // Lerp moves a fraction of the remaining gap each frame, so d shrinks over time. The
            // same d is taken off every stick, bar and wall, which keeps the scene's layout fixed
            // relative to the hero.
            tran_hero.localPosition = Vector3.Lerp(tran_hero.localPosition, new Vector3(-3.10f, tran_hero.localPosition.y, tran_hero.localPosition.z), Time.deltaTime * LEFT_SPEED);
            float d = last - tran_hero.localPosition.x;
            //移动木棍
            foreach (GameObject stick in arr_stick) {
                stick.transform.localPosition = new Vector3(stick.transform.localPosition.x - d, stick.transform.localPosition.y, stick.transform.localPosition.z);
            }
            //移动障碍
            foreach (GameObject bar in BarController.arr_bars) {
                bar.transform.localPosition = new Vector3(bar.transform.localPosition.x - d, bar.transform.localPosition.y, bar.transform.localPosition.z);
            }
            foreach (GameObject go in walls) {
                go.transform.localPosition = new Vector3(go.transform.localPosition.x - d, go.transform.localPosition.y, go.transform.localPosition.z);
            }

            //忍者回去
            
            if (tran_hero.localPosition.x <= -3) {
                // Lerp toward -3.10 only nears that value, so the stop test uses -3, which is
                // reached. The hero is then placed on the new right bar, 0.66 in from its right
                // edge.
                STATE_GAME = 0;
                //忍者站在最右边的平台上
                float right = bar_right.transform.localPosition.x + bar_right.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
                tran_hero.localPosition = new Vector3(right - 0.66f, tran_hero.localPosition.y, tran_hero.localPosition.z);
            }
        } else if (STATE_GAME == 5) {
            //忍者往下落
            tran_hero.Translate(Vector3.down * Time.deltaTime * 20);
        }
    }

    private void checkPosition() {
        //先找下一个要到达的位置
        for (int i = 0; i < BarController.arr_bars.Count; i++) {
            GameObject go = BarController.arr_bars[i] as GameObject;
            if (go.transform.localPosition.x > bar_randFirst.transform.localPosition.x) {
                bar_randFirst = go;
            }
        }



        // The stick grew along its y axis before turning flat, so its tip x is its base plus the
        // sprite height times the y scale.
        float rightStick = stick.transform.localPosition.x + stick.GetComponent<SpriteRenderer>().sprite.bounds.size.y * stick.transform.localScale.y;
        float left = bar_randFirst.transform.localPosition.x - bar_randFirst.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
        float right = bar_randFirst.transform.localPosition.x + bar_randFirst.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
        //任务能走过去并小于最大能走的距离
        if (rightStick >= left && rightStick <= right && rightStick <= 4.5f) {

            Debug.Log("搭棍子成功");
            isSuccess = true;
            // The hero walks to 0.66 short of the target's right edge, the same offset used to
            // place it at the end of scrolling.
            moveToX = right - 0.66f;
            bar_right = bar_randFirst;
            GameScore.instance().addScore();
            //生成下一个障碍物
            barController.addBar(bar_randFirst.transform);
        } else {
            Debug.Log("失败 过短");
            isSuccess = false;
            // On a miss the hero walks just past the tip, so it reaches moveToX and state 3
            // switches to falling.
            moveToX = rightStick + 0.01f;

        }
        //开始移动
        STATE_GAME = 3;
    }
    private void OnTouchDown() {
        // The stick is spawned 0.195 left of the current bar's right edge at y -4.1. It goes into
        // arr_stick so scrolling and cleanup can reach it.
        float rightWidth = bar_right.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float right = bar_right.transform.localPosition.x + rightWidth / 2;
        stick = Instantiate(p_stick, Vector3.zero, Quaternion.identity, transform);
        stick.transform.localPosition = new Vector3(right - 0.195f, -4.1f, 0);
        stick.name = "p_stick";
        arr_stick.Add(stick);
        //设置木棍刚开始的长度
        scaleLevel = 1;

        // State 1 hands the new stick to the growth branch from the next frame.
        STATE_GAME = 1;
    }
}
