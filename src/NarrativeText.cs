/*
 * Shows a sequence of lines in one text field, either automatically on a timer through a coroutine
 * or one line at a time through ShowNext. Both paths advance the same index, so a manual step
 * stops the timed playback and continues from where it was.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class NarrativeText : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI text;
    [SerializeField] float showTime = 3;

    [SerializeField] string[] lines;
    private int index;

    private Coroutine routine;

    private void Start()
    {
        text.text = "";
    }

    public void StartText(string[] input, float time)
    {
        showTime = time;
        lines = input;
        index = 0;
        routine = StartCoroutine(ShowRoutine());
    }

    IEnumerator ShowRoutine()
    {
        while (index < lines.Length)
        {
            text.text = lines[index];
            ++index;
            yield return new WaitForSeconds(showTime);
            text.text = "";
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void ShowNext()
    {
        if (routine != null)
            StopCoroutine(routine);

        if (index >= lines.Length) return;

        text.text = lines[index];
        ++index;
    }
}
