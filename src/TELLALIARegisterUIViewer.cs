/*
 * Tracks whether an acceptance checkbox is ticked and keeps a flag and a check-mark object in
 * step, while another button opens a fixed web page.
 */
using UnityEngine;

public class TELLALIARegisterUIViewer : MonoBehaviour
{
    public GameObject Check;
    private bool _isAccept;

    public bool IsAccept() => _isAccept;

    public void CheckButtonClick()
    {
        // _isAccept starts false, so the flag and the mark match only if Check starts inactive.
        if (_isAccept)
        {
            _isAccept = false;
            Check.SetActive(false);
        }
        else
        {
            _isAccept = true;
            Check.SetActive(true);
        }
    }

    public void LinkerButtonClick()
    {
        Application.OpenURL("https://policy.studio.example/");
    }
}
