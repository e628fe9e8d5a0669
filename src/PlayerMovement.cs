/*
 * Reads raw movement axes each frame, passes their magnitudes to the animator and stores a
 * normalized direction that FixedUpdate turns into Rigidbody velocity. Pressing Jump shows the
 * hammer for a quarter second through a coroutine, and the swinging flag keeps a second swing from
 * starting until the first ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    //move
    public float moveSpeed = 1;

    public Rigidbody2D Rb;

    public Animator animator;

    Vector2 moveDirection;

    private bool swinging;

    public GameObject hammer;

    public SpriteRenderer spriteRenderer;
    public Transform hammerTransform;

    void Start()
    {
        hammerTransform = GetComponent<Transform>();
        hammer.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ProcessInputs();
    }

    void FixedUpdate()
    {
        Move();
    }

    void ProcessInputs()
    {
        float moveX = Input.GetAxisRaw("Horizontal");
        float moveY = Input.GetAxisRaw("Vertical");
        animator.SetFloat("Speed", Mathf.Abs(moveX));
        animator.SetFloat("SpeedY", Mathf.Abs(moveY));

        if (moveX > 0) 
    {
        // hammerTransform was set in Start to this object's own transform, so this mirrors the
        // whole object and its children while keeping its 8x scale.
        hammerTransform.localScale = new Vector3(8, 8, 1);
    }

    if (moveX < 0)
    {
        hammerTransform.localScale = new Vector3(-8, 8, 1);
    }

    // Holding Jump past the 0.25 s swing starts a fresh swing on the next frame, so movement stays
    // zero for as long as Jump is held.
    if (Input.GetAxis("Jump") > 0){
        if (!swinging){
            swinging = true;
            hammer.SetActive(true);
            StartCoroutine(SwingHammer());
        }
        if (swinging){ //stop from moving while swinging
            moveX = 0;
            moveY = 0;
        }
    }
        // Normalizing keeps diagonal speed equal to straight speed: (1,1) becomes about
        // (0.707,0.707).
        moveDirection = new Vector2(moveX, moveY).normalized;
    }

    IEnumerator SwingHammer()
    {
        yield return new WaitForSeconds(.25f);
        swinging = false;
        hammer.SetActive(false);
    }
    void Move()
    {
        Rb.velocity = new Vector2(moveDirection.x * moveSpeed, moveDirection.y * moveSpeed);
    }

}
