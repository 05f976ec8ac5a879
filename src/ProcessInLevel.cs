using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script on the root of each level prefab: the level's ink, the two balls in the chosen skin,
/// their faces, the hint and the tutorial. The balls hold still until the first stroke is
/// released; a ball that leaves the bottom of the camera's view loses the level.
/// </summary>
public class ProcessInLevel : MonoBehaviour
{
    public static ProcessInLevel Instance;

    /// <summary>
    /// Ink of the level, as a total stroke length in world units.
    /// </summary>
    public float limitInk;

    /// <summary>
    /// Ink percentage that a best result must beat to be posted to the ranking server.
    /// </summary>
    public float top3;

    public GameObject ball1, ball2;
    public SpriteRenderer face1, face2;
    public GameObject hint, tutorial;
    bool falling;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        int skin = PlayerPrefs.GetInt(KeySave.BallSkinCurrent, 0);
        ball1.GetComponent<SpriteRenderer>().sprite = GamePlayController.Instance.Ball1Sprite[skin];
        ball2.GetComponent<SpriteRenderer>().sprite = GamePlayController.Instance.Ball2Sprite[skin];
        ball1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ball2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
    }

    void Update()
    {
        if (!falling && GamePlayController.Instance.Drawing.transform.childCount > 0 && !GamePlayController.Instance.mouseDown)
        {
            falling = true;
            ball1.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            ball2.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        // One unit of margin lets the whole ball leave the view before the level is lost.
        float bottom = Camera.main.transform.position.y - Camera.main.orthographicSize - 1f;
        if (!GamePlayController.Instance.win && (ball1.transform.position.y < bottom || ball2.transform.position.y < bottom))
        {
            GamePlayController.Instance.lost = true;
        }
    }

    public void Cham1Ball(GameObject ball)
    {
        SetStatusSprite(ball.tag == "Ball1" ? 1 : 2, true);
    }

    public void Cham2Ball(GameObject ball)
    {
        SetStatusSprite(0, true);
        HeartCollision.Instance.SpineHeartFull.gameObject.SetActive(true);
        GamePlayController.Instance.win = true;
    }

    /// <summary>
    /// ball is 1 or 2 for one ball, 0 for both. The face is StatusBall[1] when happy and
    /// StatusBall[0] when not.
    /// </summary>
    public void SetStatusSprite(int ball, bool happy)
    {
        int face = happy ? 1 : 0;
        if (ball != 2)
        {
            face1.sprite = GamePlayController.Instance.StatusBall1[face];
        }
        if (ball != 1)
        {
            face2.sprite = GamePlayController.Instance.StatusBall2[face];
        }
    }

    public void ShowHint()
    {
        hint.SetActive(true);
    }

    public void HideHint()
    {
        hint.SetActive(false);
    }

    public void HideTutorial()
    {
        tutorial.SetActive(false);
    }

    public void DestroyMap()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
