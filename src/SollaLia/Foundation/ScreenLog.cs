/*
 * Collects text messages in a bounded static queue and joins them into one string. That string is
 * shown in a draggable Unity IMGUI window, which expands to a full-screen scroll view or collapses
 * to a single button. A MonoBehaviour made by GetInstance draws the window and survives scene
 * loads. On each GUI pass, OnGUI reads the shared _logText.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SollaLia.Foundation
{
    public static class ScreenLog
    {
        private class ScreenLogWriter : MonoBehaviour
        {
            private bool _isShow = false;
            private Rect _windowRect = new Rect(0, 0, 0, 0); // default.
            private Vector2 _scrollBarValue = new Vector2(); //default.
            private GUIStyle _style = new GUIStyle(); 

            private void OnGUI()
            {
                // Scrollbars are resized to 3% of the screen on every GUI pass, so they follow
                // resolution changes. The change applies to the shared GUI.skin, and so to other
                // IMGUI drawing as well.
                GUI.skin.horizontalScrollbar.fixedHeight = Screen.height * 0.03f;
                GUI.skin.horizontalScrollbarThumb.fixedHeight = Screen.height * 0.03f;
                GUI.skin.verticalScrollbar.fixedWidth = Screen.width * 0.03f;
                GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width * 0.03f;

                _style.fontSize = 40;
                // GUILayout.Window returns the moved or resized rectangle. It is stored back so
                // dragging and resizing persist between frames.
                _windowRect = GUILayout.Window(0, _windowRect,
                                           (windowID) =>
                {
                    if (_isShow)
                    {
                        if (GUILayout.Button("<size=50>Collapse</size>"))
                        {
                            _isShow = false;
                            // Zero width and height let GUILayout shrink the window back to fit
                            // only the Expand button.
                            _windowRect = new Rect(_windowRect.x, _windowRect.y,
                                                             0, 0);
                        }
                    }
                    else
                    {
                        if (GUILayout.Button("<size=50>Expand</size>"))
                        {
                            _isShow = true;
                        }
                    }

                    if (_isShow)
                    {
                        _scrollBarValue =GUILayout.BeginScrollView(_scrollBarValue, false, true,
                                            GUILayout.Width(Screen.width),
                                            GUILayout.Height(Screen.height));
                        GUILayout.Label(ScreenLog._logText, _style);
                        GUILayout.EndScrollView();
                    }

                    // Makes the whole window a drag handle. It comes after the buttons, so clicks
                    // on them still reach them.
                    GUI.DragWindow();
                }, "ScreenLog");
            }
        }
        
        /// <summary>
        /// The constructor argument only sets initial capacity; Push enforces the limit through
        /// MaxMessageCount.
        /// </summary>
        private static Queue _messageQueue = new Queue(100);
        private static ScreenLogWriter _writer = null;
        private static string _logText = string.Empty;
        public static int MaxMessageCount = 100;

        public static void Debug(string message)
        {}

        public static void Info(string message)
        {}

        private static void Push(string message)
        {
            // The check runs before enqueuing, so the queue grows to MaxMessageCount + 1 entries.
            // With 100, a push at 101 entries removes one and adds one, staying at 101. Each push
            // removes at most one message, so lowering MaxMessageCount trims the queue one push at
            // a time.
            if (_messageQueue.Count > MaxMessageCount)
            {
                _messageQueue.Dequeue();
            }

            _messageQueue.Enqueue(message);
            // The whole text is rebuilt after each push, oldest message first, one message per
            // line.
            _logText = string.Empty;

            foreach (string m in _messageQueue)
            {
                _logText += m + "\n";
            }
        }

        private static ScreenLogWriter GetInstance()
        {
            if (_writer == null)
            {
                // GetComponent returns the writer just added. DontDestroyOnLoad keeps the object
                // and its window across scene changes, and _writer makes later calls reuse it.
                GameObject obj = new GameObject();
                obj.name = "ScreenLog";
                obj.AddComponent<ScreenLogWriter>();
                _writer = obj.GetComponent<ScreenLogWriter>();
                MonoBehaviour.DontDestroyOnLoad(obj);
            }

            return _writer;
        }
    }
}
