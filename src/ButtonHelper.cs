/*
 * Attaches a click listener to the Button on the same object in Start, and the listener only
 * writes a log line per click.
 */
using UnityEngine;
using UnityEngine.UI;

    public class ButtonHelper : MonoBehaviour
    {
        private Button btnFight;

        void Start()
        {
            btnFight = gameObject.GetComponent<Button>();
            btnFight.onClick.AddListener(OnBtnClick);
        }

        private void OnBtnClick()
        {
            Debuger.Log("btn click");
        }

        void Update()
        {

        }
    }
