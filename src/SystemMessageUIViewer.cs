/*
 * Shows a modal message panel either with one confirm button or with a confirm and cancel pair.
 * Each open call first resets all three buttons by removing their listeners and hiding them. It
 * then fills in the text and shows only the buttons its layout needs. Each shown button runs the
 * caller's callback and then hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SystemMessageUIViewer : MonoBehaviour
{
    public Text Title;
    public Text Description;
    public Button SingleConfirmButton;
    public Button SelectConfirmButton;
    public Button SelectCancelButton;

    public void OpenSingleMessage(string title, string description, Action confirmCallback = null)
    {
        // AddListener appends, so without this reset a reused button would also run callbacks left
        // over from earlier messages.
        CloseAll();
        gameObject.SetActive(true);

        Title.text = title;
        Description.text = description;
        SingleConfirmButton.gameObject.SetActive(true);
        SingleConfirmButton.onClick.AddListener(() =>
        {
            // The callback runs before the panel hides, and a null callback just closes the panel.
            confirmCallback?.Invoke();
            gameObject.SetActive(false);
        });
    }

    public void OpenSelectMessage(string title, string description, Action confirmCallback = null, Action cancelCallback = null)
    {
        CloseAll();
        gameObject.SetActive(true);
        Title.text = title;
        Description.text = description;
        
        SelectConfirmButton.gameObject.SetActive(true);
        SelectConfirmButton.onClick.AddListener(() =>
        {
            confirmCallback?.Invoke();
            gameObject.SetActive(false);
        });

        SelectCancelButton.gameObject.SetActive(true);
        SelectCancelButton.onClick.AddListener(() =>
        {
            cancelCallback?.Invoke();
            gameObject.SetActive(false);
        });
    }

    private void CloseAll()
    {
        SingleConfirmButton.onClick.RemoveAllListeners();
        SelectConfirmButton.onClick.RemoveAllListeners();
        SelectCancelButton.onClick.RemoveAllListeners();
        
        // Because all three are hidden here, each open method only enables the buttons it uses.
        SingleConfirmButton.gameObject.SetActive(false);
        SelectConfirmButton.gameObject.SetActive(false);
        SelectCancelButton.gameObject.SetActive(false);
    }
}
