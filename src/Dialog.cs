/*
 * Types each entry of lines into textComponent one character every textSpeed seconds, beginning at
 * entry 0 on Start. Left clicks either finish the current line at once or advance; after the last
 * entry onDialogEnd fires and the object deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;

public class Dialog : MonoBehaviour
{
    public TextMeshPro textComponent;
    public UnityEvent onDialogEnd;
    public string[] lines;
    public float textSpeed;
    public int index;

    // Start is called before the first frame update
    void Start()
    {
        textComponent.text = string.Empty;
        StartDialogue();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A line counts as finished only when the shown text equals it exactly; otherwise the
            // click stops the typing coroutine and shows the whole line.
            if (textComponent.text == lines[index])
            {
                NextLine();
                return; 
            } else
            {
                StopAllCoroutines();
                textComponent.text = lines[index];
            }
        }
    }

    void StartDialogue()
    {
        index = 0;
        StartCoroutine(TypeLine());
    }

    IEnumerator TypeLine()
    {
        foreach (char c in lines[index].ToCharArray()) {
            textComponent.text += c;
            yield return new WaitForSeconds(textSpeed);
        }
    }

    private void NextLine()
    {
        if (index < lines.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(TypeLine());
        } else
        {
            onDialogEnd.Invoke();
            gameObject.SetActive(false);
        }
    }


}
