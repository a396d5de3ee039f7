/*
 * Turns a held left mouse button into a trail of Line markers and, on release, turns each marker
 * into a slash effect. A Line is placed on the first press frame and again whenever the cursor
 * moves more than 0.16 units from the last placed Line. On release, the angle from the first Line
 * to the final cursor position gives one rotation shared by every slash. Each Line's index sets
 * its slash delay. Player moves horizontally from the input axis and loses one life for each Enemy
 * trigger, calling GameOver at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class InputManager : MonoBehaviour {

    int touchCount;

    bool mouseFlag;

    //線のプレハブ
    [SerializeField]
    private Line linePrefab;

    public Text DebuText;

    [SerializeField]
    private Text text;

    //矢印のプレハブ
    [SerializeField]
    private GameObject zyuuPrefab;

    //斬撃エフェクトのプレハブ
    [SerializeField]
    private ZangekiEffect zangekiPrefab;

    [SerializeField]
    private GameObject SliceTestObject;

    private GameObject arrowPool;



    private List<Line> touchLine = new List<Line>();

    private bool isTouch; //現在タッチしているかどうか

    private Vector2 touchPosition;//タッチしている位置
    private Vector2 oldPosition;//前フレームのタッチ位置


    private float touchLength = 10;//タッチしてきた線の長さ

    const int ZangekiCount = 100;

    List<List<Line>> touchTotalLine = new List<List<Line>>();


    //線を生成する距離
    const float c_distanceLinePoint = 0.16f;
    int touchListActiveCount;


	// Use this for initialization
	void Start () {
        touchLine.Clear();
        isTouch = false;
        touchCount = 0;
        mouseFlag = false;
        arrowPool = GameObject.Find("ArrowPool");
    }
	
	// Update is called once per frame
	void Update () {


        DebuText.text = "今のタッチ数="+Input.touchCount;

        if (Input.GetMouseButton(0))
        {
            // ScreenToWorldPoint returns a Vector3, and assigning it to a Vector2 drops z.
            touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            //押した時と、前の線から離れた時に線を生成
            if (!isTouch || Vector2.Distance(touchPosition, oldPosition) > c_distanceLinePoint)
            {
                // oldPosition changes only when a Line is placed, so spacing is measured from the
                // last Line rather than from the last frame.
                oldPosition = touchPosition;
                touchLine.Add(Instantiate(linePrefab));
                touchLine[touchLine.Count - 1].transform.localPosition = touchPosition;
            }
            isTouch = true;
        }
        else if (isTouch)
        {
            // The press frame always adds a Line, so touchLine[0] exists whenever this release
            // branch runs.
            isTouch = false;

            //始点から終点への角度で斬撃生成
            Vector3 firstPosition = touchLine[0].transform.localPosition;
            // Atan2 of dy and dx is converted to degrees about z. A swipe from (0,0) to (1,1)
            // gives 45.
            Vector3 rotation = new Vector3(0, 0, Mathf.Atan2(touchPosition.y - firstPosition.y, touchPosition.x - firstPosition.x) * Mathf.Rad2Deg);
            for (int i = 0; i < touchLine.Count; i++)
            {
                // The index is passed as count, and ZangekiEffect divides it by 5 using integer
                // division. Every five consecutive Lines therefore share one delay, so the slash
                // appears in steps along the trail.
                touchLine[i].Zangeki(zangekiPrefab, rotation, i);
                Destroy(touchLine[i].gameObject);
            }
            // Clearing the list makes the next press start a new trail.
            touchLine.Clear();
        }

	}
    

}

/// <summary>
/// エフェクト
/// </summary>
public class Line : MonoBehaviour
{

    public Vector3 originPosition;       // 線の始点


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 斬撃生成
    /// </summary>
    public void Zangeki(ZangekiEffect obj, Vector3 rotation, int count)
    {
        // Each call creates a new effect instance at this Line's position.
        Instantiate(obj).SetZangeki(transform.localPosition, rotation, count);
    }
}

/// <summary>
/// プレイヤー
/// </summary>
public class Player : MonoBehaviour {

    public int playerHP;

    const int MaxHp = 3;

    const float moveSpeed = 0.2f;


    [SerializeField]
    private List<GameObject> hpList;



    // Use this for initialization
    void Start () {
        playerHP = MaxHp;
    }
	
	// Update is called once per frame
	void Update () {
        MovePlayer();



    }

    private void MovePlayer()
    {
        // Only x changes: the axis value, between -1 and 1, times 0.2 per frame.
        transform.localPosition += new Vector3(Input.GetAxis("Horizontal") * moveSpeed, 0, 0);
    }

    public Vector3 ReturnPosition()
    {
        return gameObject.transform.localPosition;
    }

    public float ReturnLocalPositionX()
    {
        return transform.localPosition.x;
    }

    private void DamageHP()
    {
        // This guard stops HP from going negative and keeps GameOver from being called more than
        // once.
        if (playerHP <= 0)
        {
            return;
        }

        Debug.Log("ダメージをくらいました"+playerHP);

        playerHP -= 1;

        // After the decrement, HP is used as the index. Going from 3 to 2 hides hpList[2], so
        // hpList needs at least MaxHp entries.
        hpList[playerHP].SetActive(false);

        if (playerHP == 0)
        {
            GameSystem.I.GameOver();
        }
    }

    



    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Enemy")
        {
            Debug.Log("enemyとあたりました");



            DamageHP();

        }
    }
    
}
