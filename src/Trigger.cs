/*
 * Gathers actions meant to be wired to UnityEvents in the scene: startEvent fires on Start,
 * itsTheEvent when a Player-tagged collider enters, and delayEvent after a DelayThing wait. The
 * public methods animate, teleport the recorded player, pause or resume through time scale, save
 * the score and change or reload the scene, mirror this object, and swap the persistent music
 * clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Trigger : MonoBehaviour
{
    public UnityEvent itsTheEvent;
    public UnityEvent delayEvent;
    public UnityEvent startEvent;
    public Animator animator;
    public GameObject teleportTarget;
    public GameObject player;
    public GameObject statsObj;

    private void Start() {
        if (startEvent == null){
            startEvent = new UnityEvent();
        }
        startEvent.Invoke();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Player") {
            player = other.gameObject;
            itsTheEvent.Invoke();
        }
    }

    public void AnimateThing(string triggerName){
        animator.SetTrigger(triggerName);
    }

    public void DelayThing(int delayTime){
        StartCoroutine(Waitor(delayTime));
    }

    IEnumerator Waitor(int delayTime)
    {
        // WaitForSeconds runs on scaled time, so pauseGame holds this wait until resumeGame.
        yield return new WaitForSeconds(delayTime);
        delayEvent.Invoke();
    }

    public void teleport(){
        player.transform.position = teleportTarget.transform.position;
    }
    public void changeScene(string sceneName){
        statsObj = GameObject.FindGameObjectWithTag("GameController");
        statsObj.GetComponent<statsNstuff>().SaveScore();
        SceneManager.LoadScene(sceneName);
    }

    public void pauseGame(){
        Time.timeScale = 0;
    }
    public void resumeGame(){
        Time.timeScale = 1;
    }

    public void restartLevel(){
        // Time.timeScale is global and survives a scene load, so it is reset before reloading.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);    
    }
    public void flipSelf(){
        gameObject.transform.localScale = new Vector3(-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }

    public void changeMusic(AudioClip snd){
        AudioSource music = GameObject.FindGameObjectWithTag("doNotDestroy").GetComponent<AudioSource>();
        music.clip = snd;
        music.Play();
    }    
}
