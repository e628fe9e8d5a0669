/*
 * Keeps one object alive across scenes to hold the saved KO totals and the music AudioSource.
 * statsNstuff pushes totals in through UpdateScoreReal and pulls them back through GiveInfo, and
 * GiveInfoFinale passes them to the Finish-tagged playSound. Each frame, once no chaseEnemy-tagged
 * object remains, the music returns to the normal clip after one second.
 */
using UnityEngine;

public class doNotDestroy : MonoBehaviour
{
    public int enemyKO;
    public int stealthKO;
    public AudioSource src;
    public AudioClip normal;

    public GameObject statsObj;
    public GameObject finaleObject;
    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {
        // The count includes this object, so more than one means an earlier copy survived a load
        // and this new copy is removed.
        if (GameObject.FindGameObjectsWithTag("doNotDestroy").Length > 1)
        {
            // Hidden at once, as Destroy waits for the end of the frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        statsObj = GameObject.FindGameObjectWithTag("GameController");
    }
    // Update is called once per frame
    void Update()
    {
        statsObj = GameObject.FindGameObjectWithTag("GameController");
        if (src.clip != normal && GameObject.FindGameObjectsWithTag("chaseEnemy").Length == 0)
        {
            src.Stop();
            src.clip = normal;
            src.PlayDelayed(1f);
        }
    }
    public void UpdateScoreReal(int newStealth, int newKOs)
    {
        enemyKO = newKOs;
        stealthKO = newStealth;
    }
    public void GiveInfo(){
        statsObj = GameObject.FindGameObjectWithTag("GameController");
        statsObj.GetComponent<statsNstuff>().GetInfo(stealthKO, enemyKO);
    }

    public void GiveInfoFinale(){
        finaleObject = GameObject.FindGameObjectWithTag("Finish");
        finaleObject.GetComponent<playSound>().GetInfo(stealthKO, enemyKO);
    }
}
