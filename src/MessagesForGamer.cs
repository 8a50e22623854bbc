/*
 * Writes a given message into the Text that Awake found on its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagesForGamer : MonoBehaviour
{
    private Text messageText;

    private void Awake()
    {
        messageText = GetComponent<Text>();
    }

    public void ShowText(string message)
    {
        messageText.text = message;
    }
}
