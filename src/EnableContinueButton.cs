using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SaveManagerPro;

public class EnableContinueButton : MonoBehaviour
{
public GameObject ContinueButton, NewGameButton;

private Button _ContinueButton;
private Button _NewGameButton;

private void OnEnable()
{
    StartCoroutine(SetButtons());
}

private void OnDisable()
{
    StopCoroutine(SetButtons());
}

private IEnumerator SetButtons()
{
    if (_ContinueButton == null && ContinueButton != null)
    {
        _ContinueButton = ContinueButton.GetComponent<Button>();
    }

    if (_NewGameButton == null && NewGameButton != null)
    {
        _NewGameButton = NewGameButton.GetComponent<Button>();
    }

    // Check if save file exists, if not try again. Helps when continue button does not appear when game is started for the first time
    bool saveFileExist = Manager.DoesSaveFileExist(1);
    if (saveFileExist == false)
    {
        Manager.LoadFromDisc();
        saveFileExist = Manager.DoesSaveFileExist(1);
    }

    ContinueButton.SetActive(saveFileExist);

    yield return new WaitForEndOfFrame();

    if (ContinueButton.activeInHierarchy)
        _ContinueButton.Select();
    else
        _NewGameButton.Select();
}
}
