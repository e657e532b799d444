/*
 * Sets the CanvasScaler match once in Start. Screens whose height-to-width ratio is at least 16/9
 * match width (0), and others match height (1). For example, 1080x2340 gives 2.17, which is at
 * least 1.78, so the canvas matches width.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class scaler : MonoBehaviour
{
    void Start()
    {
        AdjustResulution();
    }

    void Update()
    {

    }

    void AdjustResulution()
    {
        CanvasScaler canvasScaler = this.gameObject.GetComponent<CanvasScaler>();
        float match = (16.0f / 9.0f);
        float st = ((float)Screen.height / (float)Screen.width);
        if (st >= match)
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
    }
}
