/*
 * Every frame, including in the editor, sets each material on this object's renderers to its
 * shader's render queue plus mRendererQueue. The renderers are gathered once, in Start, from
 * active children. Shared materials are the ones edited, so every user of those material assets
 * sees the change.
 */
using UnityEngine;

    [ExecuteInEditMode]
    public class SetRenderQueue : MonoBehaviour
    {
        public int mRendererQueue;
        private Renderer[] mRd;
        // Use this for initialization
        void Start()
        {
            mRd = gameObject.GetComponentsInChildren<Renderer>();
        }

        // Update is called once per frame
        void Update()
        {
            if (null != mRd && mRd.Length > 0)
            {
                foreach (Renderer renderer in mRd)
                {
                    if (renderer != null && renderer.sharedMaterials != null && renderer.sharedMaterials.Length > 0)
                    {
                        foreach (Material m in renderer.sharedMaterials)
                            if (m != null)
                                m.renderQueue = m.shader.renderQueue + mRendererQueue;
                    }
                }
            }
        }
    }
