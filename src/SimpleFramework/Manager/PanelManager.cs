/*
 * Looks up panels by name in a dictionary and can hide them, and finds the scene's "@UIPanel"
 * object to serve as their parent.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleFramework;
using LuaInterface;

namespace SimpleFramework.Manager {
    public class PanelManager : View {
        private Transform parent;

        private Dictionary<string, GameObject> dicPanels = new Dictionary<string, GameObject>();

        /// <summary>
        /// 面板的父容器
        /// </summary>
        Transform Parent {
            get {
                // Searched again on each access until found; it stays null while no "@UIPanel"
                // object exists.
                if (parent == null) {
                    GameObject go = GameObject.Find("@UIPanel");
                    if (go != null) parent = go.transform;
                }
                return parent;
            }
        }

        public GameObject GetPanel(string name) {
            if (dicPanels.ContainsKey(name)) {
                return dicPanels[name];
            }
            return null;
        }

        public void ClosePanel(string name) {
            if(dicPanels.ContainsKey(name)) {
                // Hiding keeps the entry, so GetPanel still returns the panel; unknown names are
                // ignored.
                dicPanels[name].SetActive(false);
            }
        }
    }
}
