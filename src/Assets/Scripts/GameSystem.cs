/*
 * Serves as a shared hub through the static I: it gives enemies the player position, shows game
 * over, and scrolls the ground. Each frame it checks whether the player has moved more than 4.4
 * units past the current ground's x. If so, it destroys that ground and places the next prefab 8
 * units further right, alternating between stage2 and stage1. Start must run before other scripts
 * use I, and it needs an object named "Ground" in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSystem : MonoBehaviour {

    [SerializeField]
    private GameObject stage1Prefab;

    [SerializeField]
    private GameObject stage2Prefab;

    [SerializeField]
    private Player player;

    [SerializeField]
    private Text debugText;

    private float newGroundGenerationX = 8f;

    private GameObject nowGround;
    private float groundX;//今のグラウンドの位置
    private int groundCount;


    private float judgeX = 4.4f;//グラウンド生成判定


    public static GameSystem I;




    // Use this for initialization
    void Start () {

        I = this;

        nowGround =  GameObject.Find("Ground");
        groundX = nowGround.transform.localPosition.x;



    }
	
	// Update is called once per frame
	void Update () {
        

        if (CheckNecessaryGenerationGround())
        {
            groundCount++;
            

            Vector3 oldGroundPosition = nowGround.transform.localPosition;
            Destroy(nowGround);

            // The first replacement (groundCount 1) uses stage2, the second uses stage1, and the
            // pattern alternates from there.
            if (groundCount % 2 == 1)
            {
                nowGround = Instantiate(stage2Prefab);
            }
            else
            {
                nowGround = Instantiate(stage1Prefab);
            }
            nowGround.transform.localPosition = oldGroundPosition + new Vector3(newGroundGenerationX, 0, 0);


            groundX = nowGround.transform.localPosition.x;

        }

    }


    

    private bool CheckNecessaryGenerationGround()
    {
        // With groundX at 0, a new ground is needed once the player's x exceeds 4.4. That ground
        // sits at 8, so the next trigger is at 12.4.
        if (player.ReturnLocalPositionX() > judgeX + groundX)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// リロード　プレイヤー死亡時
    /// </summary>
    public void  LoadScene()
    {
        Application.LoadLevel("prototype");
    }

    public void GameOver()
    {
        debugText.text = "GameOver";

        // A clear color hides the player's sprite without disabling the player object.
        player.GetComponent<SpriteRenderer>().color = Color.clear;

    }

    public Vector3 GetPlayerPosition()
    {
        return player.ReturnPosition();
    }

}
