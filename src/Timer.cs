/*
 * Adds each frame's deltaTime in Update and shows the total as minutes:seconds, e.g. 125.4 seconds
 * as 02:05, until StopTimer halts it for good.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private Text timerText;
    private float playTime;
    private bool isRunning = true;

    private void Awake()
    {
        timerText = GetComponent<Text>();
    }

    private void Update()
    {
        if (isRunning)
        {
            playTime += Time.deltaTime;
            timerText.text = $"{(int)playTime / 60:00}:{(int)playTime % 60:00}";
        }
    }

    public void StopTimer()
    {
        isRunning = false;
    }
}
