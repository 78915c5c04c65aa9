/*
 * Counts Update calls and, about once per second, shows that count as frames per second in the
 * text field, then resets the count.
 */
using TMPro;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    [SerializeField] private TMP_Text counterText;

    private int count;
    private float time;

    private void Start()
    {
        time = Time.time + 1.0f;
    }

    private void Update()
    {
        count++;

        if (time < Time.time)
        {
            counterText.text = "FPS: " + count;
            time = Time.time + 1.0f;
            count = 0;
        }
    }
}
