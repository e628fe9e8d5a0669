using UnityEngine;
using TMPro;

public class statsNstuff : MonoBehaviour
{
    /// <summary>
    /// 0.25 is full health. Each hit removes 0.05, so five hits reach zero (within float rounding,
    /// which leaves a few billionths, so less than half a hit left counts as zero).
    /// </summary>
    public float hp = .25f;
    public int enemyKO;
    public int stealthKO;
    private int newKO;
    private int newStealthKO;
    private bool gameOvered;
    public GameObject healthBar;
    public GameObject koCounter;
    public GameObject stealthKoCounter;
    public GameObject gameOverMenu;
    public GameObject restartButton;
    public GameObject realTracker;

    
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
        healthBar = GameObject.FindWithTag("HP");
        koCounter = GameObject.FindWithTag("KO");
        stealthKoCounter = GameObject.FindWithTag("stealthKO");
        gameOverMenu = GameObject.FindWithTag("gameOverMenu");
        restartButton = GameObject.FindWithTag("restart");
        restartButton.SetActive(false);
        realTracker = GameObject.FindGameObjectWithTag("doNotDestroy");
    }

    // Update is called once per frame
    void Update()
    {
        realTracker = GameObject.FindGameObjectWithTag("doNotDestroy");
        // GiveInfo overwrites enemyKO and stealthKO every frame with the saved totals. This
        // scene's KOs live in newKO and newStealthKO until SaveScore.
        realTracker.GetComponent<doNotDestroy>().GiveInfo();
        // The bar grows as health drops: after two hits hp is 0.15 and its width is 0.10.
        healthBar.transform.localScale = new Vector3(.25f - hp, .25f, 1);
        koCounter.GetComponent<TextMeshPro>().text = (enemyKO + newKO).ToString();
        stealthKoCounter.GetComponent<TextMeshPro>().text = (stealthKO + newStealthKO).ToString();
        // gameOvered makes sure the game-over steps run only once.
        if (hp < .025f && !gameOvered){
            gameOvered = true;
            restartButton.SetActive(true);
            
            Color ogColor = gameOverMenu.GetComponent<SpriteRenderer>().color;
            ogColor.a = 1f;
            gameOverMenu.GetComponent<SpriteRenderer>().color = ogColor;

            gameOverMenu.GetComponent<AudioSource>().Play();
            realTracker.GetComponent<AudioSource>().Stop();
            
            // timeScale stays 0 across scene loads. It is set back to 1 in Start here and in
            // restartLevel.
            Time.timeScale = 0; //PAUSE GAME AFTER GAMEOVER
        }
    }

    public void TakeDamage(){
        hp -= .05f;
    }

    public void updateKOs(){
        newKO += 1;
    }

    public void updateStealthKOs(){
        newStealthKO += 1;
    }

    /// <summary>
    /// Adds this scene's KOs to the saved totals and sends them to the tracker that outlives the
    /// scene.
    /// </summary>
    public void SaveScore(){
        stealthKO += newStealthKO;
        enemyKO += newKO;
        realTracker.GetComponent<doNotDestroy>().UpdateScoreReal(stealthKO, enemyKO);
    }

    public void GetInfo(int sKO, int eKO){
        stealthKO = sKO;
        enemyKO = eKO;
    }

}
