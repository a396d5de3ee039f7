using UnityEngine;

public class Sakura : MonoBehaviour {


    int count;

	// Use this for initialization
	void Start () {
        count = 0;
    }
	
	// Update is called once per frame
	void Update () {
        count++;

        // The count is in frames, not seconds, so the object is destroyed on the ninth Update.
        if (count > 8)
        {
            Destroy(this.gameObject);
        }
    }
}
