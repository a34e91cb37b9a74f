/*
 * Scene-wide controller reached through the static Instance that keeps score and HP and changes
 * block speeds for a while through coroutines. StartGame, PauseGame, PauseStart, GameOver and
 * RestartGame switch between the start, play, pause and game-over screens by toggling buttons and
 * objects. Player and the block scripts call HandleDamage, Recover, UpdateScore, SpeedUp and
 * SpeedDown. While isPlay is set, Update redraws the score and the heart icons from the current
 * values every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    /// <summary>
    /// Searches the scene when accessed before Awake has set the instance, and returns null if no
    /// GameManager exists.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // 如果实例为空，则尝试通过FindObjectOfType来获取实例
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }
    public BirdStateControl birdStateControl;

    [SerializeField] private int score;
    [SerializeField] private int HP;

    [SerializeField]private float dashDuration = 0.5f;
    [SerializeField] private float dashTimer;
    [SerializeField] public List<GameObject> heartList;

 
    [SerializeField] public Button BtStart;
    public Text scoreText;
    
    [SerializeField] public Button BtPause;
    [SerializeField] public Button BtPauseStart;
    [SerializeField] public Button BtRestart;
    [SerializeField] public Button BtHelp;
    [SerializeField] public Button BtCloseHelp;
    [SerializeField] public GameObject player;
    [SerializeField] public GameObject blocks;
    [SerializeField] public GameObject helpPanel;
    [SerializeField] public GameObject bgStart,bg;
    [SerializeField] public GameObject scoreObj;
    [SerializeField] public GameObject pause;
    [SerializeField] public GameObject over;

    private bool isPlay;

    private void Awake()
    {
        // The first instance survives scene loads, and any later duplicate destroys its own
        // GameObject.
        if (instance == null)
        {
            // 如果实例为空，则将此实例设置为该类的唯一实例，并在需要时使其在场景切换时不被销毁
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // 如果已经存在实例，则销毁该重复实例
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Only the start button, the help button and the start background stay visible; play
        // objects and hearts stay hidden until StartGame.
        HP = 3;
        score = 0;

        // 设置初始-显示，隐藏其余部件
        scoreText.text = ":" + score.ToString();  // 将score转换为字符串显示

        BtStart.gameObject.SetActive(true);
        BtPause.gameObject.SetActive(false);
        BtPauseStart.gameObject.SetActive(false);
        BtRestart.gameObject.SetActive(false);
        BtHelp.gameObject.SetActive(true);
        BtCloseHelp.gameObject.SetActive(false);
        helpPanel.SetActive(false);
        player.SetActive(false);
        blocks.SetActive(false);
        bgStart.SetActive(true);
        bg.SetActive(false);
        pause.SetActive(false);
        over.SetActive(false);
        scoreObj.SetActive(false);

        foreach (var heart in heartList)
        {
            heart.SetActive(false);
        }
    }

    private void Update()
    {
        if(isPlay)
        {
            bg.SetActive(true);
            scoreObj.SetActive(true);
            scoreText.text = "： " + score.ToString();
            // All hearts are hidden and then the first HP entries are shown, so with HP 2 and
            // three hearts, hearts 0 and 1 are on. heartList needs at least as many entries as HP
            // can reach, which Recover caps at 3.
            foreach (var heart in heartList)
            {
                heart.SetActive(false);
            }
            if (HP>0)
            {
                for (int i = 0; i < HP; i++)
                {
                    heartList[i].SetActive(true);
                }
            }
        }
    }

    public void StartGame()
    {
        BtStart.gameObject.SetActive(false);
        BtPause.gameObject.SetActive(true);
        BtPauseStart.gameObject.SetActive(false);
        BtRestart.gameObject.SetActive(false);
        player.SetActive(true);
        blocks.SetActive(true);
        bgStart.SetActive(false);
        bg.SetActive(true);
        isPlay = true;
    }

    public void PauseGame()
    {
        BtStart.gameObject.SetActive(false);
        BtPause.gameObject.SetActive(false);
        BtPauseStart.gameObject.SetActive(true);
        BtRestart.gameObject.SetActive(false);
        // Deactivating these objects stops Update on every component they and their children
        // carry.
        player.SetActive(false);
        blocks.SetActive(false);
        pause.SetActive(true);
        isPlay = false;
    }

    public void PauseStart()
    {
        BtStart.gameObject.SetActive(false);
        BtPause.gameObject.SetActive(true);
        BtPauseStart.gameObject.SetActive(false);
        BtRestart.gameObject.SetActive(false);
        player.SetActive(true);
        blocks.SetActive(true);
        pause.SetActive(false);
        isPlay = true;
    }

    public void GameOver()
    {
        over.SetActive(true);
        player.SetActive(false);
        blocks.SetActive(false);

        BtStart.gameObject.SetActive(false);
        BtPause.gameObject.SetActive(false);
        BtPauseStart.gameObject.SetActive(false);
        BtRestart.gameObject.SetActive(true);
                
        foreach (var heart in heartList)
        {
            heart.SetActive(false);
        }
        scoreObj.SetActive(false);
        // HP and score are reset here rather than in RestartGame, so the next round starts at 3
        // and 0.
        HP = 3;
        score = 0;
        isPlay = false;
    }

    public void RestartGame()
    {
        over.SetActive(false);
        bg.SetActive(false);
        bgStart.SetActive(true);

        BtStart.gameObject.SetActive(true);
        BtPause.gameObject.SetActive(false);
        BtRestart.gameObject.SetActive(false);
        BtPauseStart.gameObject.SetActive(false);

        player.SetActive(false);
        blocks.SetActive(false);
    }
    public void HandleDamage()
    {
        Debug.Log("Hit obstacle! Game Over...");
        // Each hit costs one point of HP; at zero GameOver runs, and GameOver resets HP to 3.
        HP--;
        if(HP<=0)
        {
            GameOver();
        }
    }

    public void Recover()
    {
        if (HP < 3)
        {
            HP++;
        }
    }
    public void UpdateScore(int num)
    {
        score += num;
        scoreText.text = ":"+score.ToString();
    }
    public int GetScore()
    {
       return score;
    }

    public void ShowHelpPanel()
    {
        helpPanel.SetActive(true);
        BtCloseHelp.gameObject.SetActive(true);
    }

    public void CloseHelpPanel()
    {
        helpPanel.SetActive(false);
    }

    public void SpeedUp(Blocks block)
    {
        StartCoroutine(SpeedUpCoroutine(block));
    }

    private IEnumerator SpeedUpCoroutine(Blocks block)
    {
        // Doubling here and halving at the end nest cleanly: two overlapping calls take speed 5 to
        // 10 to 20, then back to 10 and 5.
        block.speed *= 2f;
        float timer = dashDuration;

        // Counts down by frame time and yields one frame per pass, so the effect lasts about
        // dashDuration seconds of scaled time.
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        block.speed /= 2f;
    }

    public void SpeedDown(Blocks block)
    {
        StartCoroutine(SpeedDownCoroutine(block));
    }

    private IEnumerator SpeedDownCoroutine(Blocks block)
    {
        // Speed is halved here and divided by 0.5 at the end, so 5 becomes 2.5 for dashDuration
        // seconds and then 5 again.
        block.speed *= 0.5f;
        float timer = dashDuration;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            yield return null;
        }
        block.speed /= 0.5f;
    }
}
