/*
 * Shows the assigned Google login button once, when this component starts.
 */
using UnityEngine;

public class AllLoginPanelUIViewer : MonoBehaviour
{
    public GameObject GoogleLoginButton;
    // Use this for initialization
    void Start()
    {
        GoogleLoginButton.SetActive(true);
    }
}
