/*
 * Each enemy walks toward the player by a fixed step every frame and records where "Attack"
 * colliders touch it. When the recorded end point stops changing from one frame to the next, it
 * lengthens the cut line and slices its own sprite. The pieces then fall under gravity. If the
 * enemy touches the player, it first removes itself from EnemyManager's list and then destroys
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {


    [SerializeField]
    private int hp;

    private Vector3 sliceStartPosition;
    private Vector3 sliceEndPosition;

    private Vector3 oldSliceEndPosition;

    bool isHit;

    public int HP { //逆にhpはいらない。斬られたら死ぬので。
        get { return hp; }
    }

    int testCount;







    void Start()
    {
        hp = 1;

        isHit = false;

        sliceStartPosition = sliceEndPosition = Vector3.zero;
    }
    
    void Update()
    {
        //プレイヤー追従
        Vector3 enemyToPlayer = GameSystem.I.GetPlayerPosition() - transform.localPosition;
        // Distance is measured in the x/y plane only, so any z difference between enemy and player
        // is ignored.
        float playerDistance = Mathf.Sqrt(Mathf.Pow(enemyToPlayer.x, 2) + Mathf.Pow(enemyToPlayer.y, 2));
        float speed = 0.01f;
        // Scaling by speed/distance normalizes the offset, so the enemy moves 0.01 units per frame
        // toward the player whatever the distance. For example, a player 3 units to the right
        // gives a step of (0.01, 0, 0).
        this.gameObject.transform.localPosition += new Vector3(enemyToPlayer.x * (speed / playerDistance), enemyToPlayer.y * (speed / playerDistance), 0);


        if (!isHit) {
            return;
        }


        // A frame with no new Attack contact leaves the end point equal to last frame's value, and
        // only then is the cut performed.
        if (oldSliceEndPosition==sliceEndPosition)
        {
            testCount++;

            List<SpriteSlicer2DSliceInfo> tmpSprite = new List<SpriteSlicer2DSliceInfo>();

            // Both ends are pushed outward by the length of the recorded segment. Start (0,0) and
            // end (1,0) become start (-1,0) and end (2,0), so the cut line crosses the whole
            // sprite.
            sliceEndPosition = (sliceEndPosition * 2 - sliceStartPosition);
            sliceStartPosition = sliceStartPosition * 2 - oldSliceEndPosition;//oldSliceEndPositionは延長前の終点
            SpriteSlicer2D.SliceSprite(sliceStartPosition, sliceEndPosition, gameObject, true, 5, ref tmpSprite);   //スプライトをスライスする

            Debug.Log("スライスしました");

            Debug.Log ("start="+sliceStartPosition +"   end="+sliceEndPosition);

            Instantiate(Resources.Load("TestPoint") as GameObject).transform.position = sliceStartPosition;
            Instantiate(Resources.Load("TestPoint") as GameObject).transform.position = sliceEndPosition;

            isHit = false;

            //物理演算つける
            foreach (SpriteSlicer2DSliceInfo sliceInfo in tmpSprite)
            {

                foreach (GameObject childObject in sliceInfo.ChildObjects)
                {
                    childObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                }
            }

        }

        oldSliceEndPosition = sliceEndPosition;
    }


    public Vector3 GetPosition()
    {
        return this.gameObject.transform.localPosition;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        Debug.Log("敵に斬通ってます");

        if (c.tag == "Attack")
        {
            // Vector3.zero marks that no start point is recorded yet, so only the first Attack
            // contact sets the start.
            if(sliceStartPosition == Vector3.zero)
            {
                sliceStartPosition = c.transform.position;
            }
            sliceEndPosition = c.transform.position;

            isHit = true;

        }
        else if (c.tag == "Player")
        {

            // The enemy leaves the manager's list before it is destroyed, so the game over check
            // counts the remaining enemies correctly.
            EnemyManager.I.CheckEnemyList(this);

            Destroy(this.gameObject);
        }


    }

}
