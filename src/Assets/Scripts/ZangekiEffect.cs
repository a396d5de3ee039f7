/*
 * A slash effect that waits out its delay, then turns white and enables its collider, and destroys
 * itself shortly afterward. SetZangeki must set the position, rotation and timings right after
 * Instantiate.
 */
using UnityEngine;

public class ZangekiEffect : MonoBehaviour {

    float setActiveTime;
    float deleteTime;

    float totalTime;

    bool nowDraw;

	// Use this for initialization
	void Start () {
        totalTime = 0;

        nowDraw = false;
	}
	
	// Update is called once per frame
	void Update () {

        totalTime += Time.deltaTime;

        // Until the delay passes, the sprite keeps its prefab color and the collider stays
        // disabled, so the slash cannot hit anything.
        if(!nowDraw && setActiveTime < totalTime)
        {
            nowDraw = true;
            gameObject.GetComponent<SpriteRenderer>().color = Color.white;

            gameObject.GetComponent<PolygonCollider2D>().enabled = true;

        }
        else if(nowDraw && totalTime> deleteTime)
        {
            Destroy(gameObject);
        }

	}

    /// <summary>
    /// positionはスプライトの初期の回転を考慮していない
    /// </summary>
    public void SetZangeki(Vector3 position,Vector3 rotation,int count)
    {

        Vector3 oldSpriteRotation = new Vector3 (0, 0, 130);

        transform.localPosition = position;
        transform.eulerAngles = (rotation+oldSpriteRotation);
        
        // Integer division groups indices by five. Count 7 gives 7/5 = 1, a 0.01 s delay, and
        // removal at 0.11 s.
        setActiveTime = count/5 * 0.01f;
        deleteTime = 0.1f+ setActiveTime;

    }

    
}
