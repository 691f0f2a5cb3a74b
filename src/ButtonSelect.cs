/*
 * On enable, clears the UI selection at frame end, then selects this object half a second later in
 * scaled time, so the selection waits while timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSelect : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Select());

    }

    IEnumerator Select()
    {
        yield return new WaitForEndOfFrame();

        EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForSeconds(0.5f);


        EventSystem.current.SetSelectedGameObject(gameObject);



    }
}
