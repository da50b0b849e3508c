/*
 * Jitters the object's local position for half a second after startShake, then leaves it where it
 * started.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    private float shakeTime;
    private Vector3 shakePos = Vector3.zero;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (shakeTime > 0) {
            shakeTime -= Time.deltaTime;
            // The previous offset is removed before the next is added, so offsets never pile up,
            // and the final frame applies a zero offset.
            transform.localPosition -= shakePos;
            shakePos = shakeTime > 0 ? Random.insideUnitSphere / 4.5f : Vector3.zero;
            transform.localPosition += shakePos;
        }
    }

    public void startShake() {
        shakeTime = 0.5f;
    }
}
