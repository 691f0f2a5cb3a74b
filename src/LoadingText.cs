/*
 * Drives a loading fill and a percentage label from the AsyncOperation that another script assigns
 * to asyncLoadProcess, reached through the static instance set in Awake. A time-based bonus of up
 * to ten percentage points is added to the reported progress. An optional second label switches
 * between localized loading messages by percentage.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadingtext : MonoBehaviour
{
    public static loadingtext instance;

    public AsyncOperation asyncLoadProcess;

    float LoadProcessOffsetLimit = 10;
    float LoadProcessOffset = 0;

    RectTransform rectComponent;
    Image imageComp;

    public Text text;
    public Text textNormal;

    float speed = 1;


    void Awake()
    {
        instance = this;
        rectComponent = GetComponent<RectTransform>();
        imageComp = rectComponent.GetComponent<Image>();
        imageComp.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        int DisplayedLoadProcess = 0;
        if (imageComp.fillAmount <= 1)
        {
            // The bonus grows one point per second up to 10 and is never reset. For example, after
            // 4 s a progress of 0.5 shows 54%, and a progress of 0.9 with the full bonus shows
            // 100%.
            if (LoadProcessOffset < LoadProcessOffsetLimit)
            {
                LoadProcessOffset += Time.deltaTime * speed;
            }
            else if (LoadProcessOffset > LoadProcessOffsetLimit)
            {
                LoadProcessOffset = LoadProcessOffsetLimit;
            }

            if (asyncLoadProcess != null)
            {
                imageComp.fillAmount = asyncLoadProcess.progress + (LoadProcessOffset * 0.01f);
            }
            else
            {
                imageComp.fillAmount = 0;
            }
            DisplayedLoadProcess = (int)(imageComp.fillAmount * 100);


            if (textNormal != null)
            {
                // At 0% neither message is written, so the label keeps its previous text.
                if (DisplayedLoadProcess > 0 && DisplayedLoadProcess <= 67)
                {
                    textNormal.text = LocalizationManager.GetTranslation("Loading...");
                }
                else if (DisplayedLoadProcess > 67 && DisplayedLoadProcess <= 100)
                {
                    textNormal.text = LocalizationManager.GetTranslation("Please wait...");
                }
            }

            text.text = DisplayedLoadProcess + "%";
        }

        else
        {

            imageComp.fillAmount = 0;

            text.text = "0%";
        }
    }
}
