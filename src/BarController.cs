/*
 * Keeps a shared list of the bar objects in the scene and spawns a new bar to the right of the bar
 * the hero has just reached. Start seeds the static list with every object tagged "bar".
 * GameController calls addBar after a landing. addBar picks a prefab by weighted roll, places it
 * on the bars' row and appends it to the list. GameController then both scrolls and searches that
 * list.
 */
using UnityEngine;
using System.Collections;

public class BarController : MonoBehaviour {


    //存放障碍物的arrayList
    public static System.Collections.ArrayList arr_bars;
    //预设的障碍物
    public GameObject[] pre_bars;

    // Use this for initialization
    void Start () {

        // The list is static and rebuilt here, so other scripts reading BarController.arr_bars see
        // only the bars tagged when this Start ran, plus those added later.
        arr_bars = new System.Collections.ArrayList();
        arr_bars.AddRange(GameObject.FindGameObjectsWithTag("bar"));
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void addBar(Transform tran_right) {
        GameObject go = pre_bars[5];
        //随机生成障碍物
        float rand = Random.Range(0f, 130f);
        // The roll over 0–130 picks a prefab with odds in proportion to each band's width. For
        // example, a roll of 42 falls in the 35–55 band and picks index 3. The chain reads indices
        // 0 to 8, so pre_bars needs at least nine entries.
        if (rand <= 5) {
            go = pre_bars[0];
        } else if (rand <= 15) {
            go = pre_bars[1];
        } else if (rand <= 35) {
            go = pre_bars[2];
        } else if (rand <= 55) {
            go = pre_bars[3];
        } else if (rand <= 70) {
            go = pre_bars[4];
        } else if (rand <= 95) {
            go = pre_bars[5];
        } else if (rand <= 110) {
            go = pre_bars[6];
        } else if (rand <= 120) {
            go = pre_bars[7];
        } else if (rand <= 130) {
            go = pre_bars[8];
        }else {
            go = pre_bars[5];
        }
        GameObject goBar = Instantiate(go, Vector3.zero, Quaternion.identity, transform);
        //设定障碍物的位置
        //生成障碍物的左边位置
        float left = 4.6f + goBar.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;

        //生成障碍物的右边位置 至少离当前台子0.8
        float right = 0.8f + goBar.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2 + tran_right.localPosition.x + tran_right.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
        // The spawn range starts at whichever bound lies further right: the fixed 4.6 plus half
        // the new bar's width, or 0.8 past the current bar's right edge plus half the new width.
        if (right > left) {
            left = right;
        }
        // The upper bound is 6 past the current bar's right edge. Example: a current bar centred
        // at 2 and 1 wide has its edge at 2.5, so x is drawn between max(4.6, 3.3) + w/2 and 8.5.
        float upper = tran_right.localPosition.x + tran_right.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2 + 6;
        goBar.transform.localPosition = new Vector3(Random.Range(left, upper), -6.5f, 0);

        arr_bars.Add(goBar);
    }
}
