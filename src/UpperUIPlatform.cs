using UnityEngine;

public class UpperUIPlatform : MonoBehaviour {
    // Use this for initialization
    void Start() {
        // Raises the object 80 local units from its placed position, once at start.
        var trPos = transform.localPosition;
        trPos.y += 80;
        transform.localPosition = trPos;
    }

    // Update is called once per frame
    void Update() {
    }
}
