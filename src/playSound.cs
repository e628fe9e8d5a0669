/*
 * Chooses which ending object to activate from the KO totals that the persistent doNotDestroy
 * object hands over when activateCutscene runs.
 */
using UnityEngine;

public class playSound : MonoBehaviour
{

    public AudioSource aud;
    public GameObject endStealth;
    public GameObject endBother;
    public GameObject endKing;
    public GameObject endNeutral;

    public int totalEnemies;
    
    public GameObject realTracker;
    public int enemyKO;
    public int stealthKO;

    
    void Start()
    {
        realTracker = GameObject.FindGameObjectWithTag("doNotDestroy");
        aud = GetComponent<AudioSource>();
    }

    public void play_Sound()
    {
        aud.Play();
    }

    public void GetInfo(int sKO, int eKO){
        stealthKO = sKO;
        enemyKO = eKO;
        // Checks run in order, so a full stealth count wins; with totalEnemies 5, stealth 5 and
        // normal 2 shows endStealth, 0 and 0 shows endKing, 0 and 5 shows endBother, 2 and 1 shows
        // endNeutral.
        if (stealthKO >= totalEnemies) {
            endStealth.SetActive(true);
        } else if (enemyKO + stealthKO == 0) {
            endKing.SetActive(true);
        }else if (enemyKO >= totalEnemies) {
            endBother.SetActive(true);
        }else{
            endNeutral.SetActive(true);
        }
    }


    public void activateCutscene(){
        realTracker.GetComponent<doNotDestroy>().GiveInfoFinale();
    } 
}
