/*
 * Keeps a Text's alpha equal to the public alpha field, which starts at the text's own alpha; a
 * change to the field reaches the colour on the next frame, with red, green and blue kept.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class OnlyAlpha : MonoBehaviour
{
    public float alpha;

    Text text;
    void Start()
    {
        text = GetComponent<Text>();
        alpha = text.color.a;
    }

    void Update()
    {
         if (alpha != text.color.a)
            text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
    }
}
