using UnityEngine;

/// <summary>
/// Removes sprites once their right edge scrolls to x -4.8 or less.
/// </summary>
public class DestoryObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //物体摧毁 因为物体是在一侧出现的  当物体的x轴坐标在-4.8的时候  就应该摧毁
        float right = transform.localPosition.x + GetComponent<SpriteRenderer>().sprite.bounds.size.x * transform.localScale.y;
        if (right <= -4.8f) {

            // The object is taken out of whichever static list holds it before destroying, so the
            // scroll loops never touch a destroyed object.
            if (GameController.arr_stick.Contains(gameObject)) {

                GameController.arr_stick.Remove(gameObject);
            } else if (BarController.arr_bars.Contains(gameObject)) {

                BarController.arr_bars.Remove(gameObject);
            }
            Destroy(gameObject);
        }
    }
}
