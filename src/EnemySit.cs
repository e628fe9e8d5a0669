/*
 * Stationary enemy: a weapon-tagged trigger plays snd, counts a stealth KO on the GameController's
 * statsNstuff and deactivates it, while touching the player costs the player health.
 */
using UnityEngine;

public class EnemySit : MonoBehaviour
{

    public GameObject player;
    public AudioSource snd;
    public GameObject realTracker;

    // Start is called before the first frame update
    void Start()
    {
        realTracker = GameObject.FindGameObjectWithTag("GameController");
         player = GameObject.FindGameObjectWithTag("Player");
    }


    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "weapon") {
            snd.Play();
            realTracker.GetComponent<statsNstuff>().updateStealthKOs();
            this.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Player") {
            realTracker.GetComponent<statsNstuff>().TakeDamage();
        }
    }

}
