using UnityEngine;

/// <summary>
/// Wraps a background wall to the right once it scrolls past -13.5616.
/// </summary>
public class MoveWall : MonoBehaviour {

    //墙的移动速度
    public float wallSpeed = 4;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    void FixedUpdate() {
        if (transform.localPosition.x <= -13.5616f)
        {
            transform.localPosition = new Vector3(20.5f, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
