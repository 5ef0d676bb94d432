using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts play time while enabled (scene turns it off on pause) and shows whole seconds in the Text
/// on its object.
/// </summary>
public class timer : MonoBehaviour
{
    private Text timerText;
    private float playTime;

    void Start()
    {
        timerText = GetComponent<Text>();
    }

    void Update()
    {
        playTime += Time.deltaTime;
        timerText.text = ((int)playTime).ToString();
    }
}
