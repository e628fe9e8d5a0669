/*
 * Moves the enemy straight toward the Player-tagged object each frame at speed units per second
 * and flips its sprite toward the player's side. A weapon-tagged trigger plays snd, adds a KO on
 * the GameController's statsNstuff and deactivates the enemy, while touching the player costs the
 * player health.
 */
using UnityEngine;

public class EnemyBasic : MonoBehaviour
{
    public GameObject player;
    public float speed;
     private float distance;

     public Animator animator;

     public SpriteRenderer spriteRenderer;

    public AudioSource snd;
    public GameObject realTracker;

    // Start is called before the first frame update
    void Start()
    {
        realTracker = GameObject.FindGameObjectWithTag("GameController");
        player = GameObject.FindGameObjectWithTag("Player");
        animator.SetFloat("Speed", 1f);
        animator.SetFloat("SpeedY", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector2.Distance(transform.position, player.transform.position);
        Vector2 direction = player.transform.position - transform.position;
        transform.position = Vector2.MoveTowards(this.transform.position, player.transform.position, speed * Time.deltaTime);

        // When direction.x is exactly zero neither branch runs, so the last facing is kept.
        if (direction.x > 0) 
    {
      spriteRenderer.flipX = false;
    }

    if (direction.x < 0)
    {
      spriteRenderer.flipX = true;
    }

    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "weapon") {
            snd.Play();
            realTracker.GetComponent<statsNstuff>().updateKOs();
            this.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Player") {
            realTracker.GetComponent<statsNstuff>().TakeDamage();
        }

    }
}
