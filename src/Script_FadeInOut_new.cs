/*
 * Fades the alpha of every renderer under this object in and out on a timed cycle that can repeat.
 * Awake snapshots the public settings through Memory. Reset restores that snapshot together with
 * the elapsed time, which restarts the cycle, and OnEnable calls it when IsAutoPlayOnEnable is
 * set. Start gathers the renderers, and Update works out the fade fraction from elapsed time and
 * writes it, scaled by the FadeAlpha level, into the alpha of _Color and _TintColor.
 */
using UnityEngine;

/// <summary>
/// Used for object fades in and out.
/// </summary>
    public class Script_FadeInOut_new : MonoBehaviour
    {
        /// <summary>
        /// FadeAlpha is on a 0 to 255 scale; dividing by this constant turns it into a material
        /// alpha between 0 and 1.
        /// </summary>
        const int MaxAlpha = 255;
        /// <summary>
        /// Set the time effect need to start fade in.
        /// </summary>
        public float FadeInStartAt;
        /// <summary>
        /// Seconds since start or since the last Reset; this is the only time input to the fade
        /// curve.
        /// </summary>
        private float m_Elapse=0.0f;
        public bool ignoreTimeScale;
        /// <summary>
        /// Filled in Start; Update does nothing until it is set.
        /// </summary>
        private Renderer[] rds;

        public bool IsAutoPlayOnEnable = false;
        //-------------Values

        /// <summary>
        /// Gets or sets the use fade in out.
        /// </summary>
        /// <value>The use fade in out.</value>
        public bool UseFadeInOut = true;
        /// <summary>
        /// Gets or sets the fade in last.
        /// </summary>
        /// <value>The fade in last.</value>
        public float FadeInLast = 1f;

        /// <summary>
        /// Gets or sets the fade out start at.
        /// </summary>
        /// <value>The fade out start at.</value>
        public float FadeOutStartAt = 2f;
        /// <summary>
        /// Gets or sets the fade out last.
        /// </summary>
        /// <value>The fade out last.</value>
        public float FadeOutLast = 1f;
        /// <summary>
        /// Number of cycles to play. A value of 0 repeats forever, and once the last cycle ends the
        /// fade fraction stays at 0.
        /// </summary>
        public int FadeLoopCount = 1;
        /// <summary>
        /// Seconds of full transparency after the fade-out before the next cycle begins.
        /// </summary>
        public float FadeLoopInterval = 2f;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Script_FadeInOut_new"/> use fade alpha.
        /// </summary>
        /// <value><c>true</c> if use fade alpha; otherwise, <c>false</c>.</value>
        public bool UseAlpha = true;
        /// <summary>
        /// Gets or sets the fade alpha.
        /// </summary>
        /// <value>The fade alpha.</value>
        public float FadeAlpha = 128f;
        //--------------
        [HideInInspector]
        public float _FadeInStartAt=0.0f;
        /// <summary>
        /// The underscored copies are written only by Memory and read only by Reset.
        /// </summary>
        [HideInInspector]
        private float _m_Elapse=0.0f;
        [HideInInspector]
        public bool _UseFadeInOut = true;
        [HideInInspector]
        public float _FadeInLast = 1f;
        [HideInInspector]
        public float _FadeOutStartAt = 2f;
        [HideInInspector]
        public float _FadeOutLast = 1f;
        [HideInInspector]
        public int _FadeLoopCount = 1;
        [HideInInspector]
        public float _FadeLoopInterval = 2f;
        [HideInInspector]
        public bool _UseAlpha = true;
        [HideInInspector]
        public float _FadeAlpha = 128f;

        void Awake()
        {
            Memory();
        }

        private void OnEnable()
        {
            if (IsAutoPlayOnEnable)
            {
                Reset();
            }
        }
        public void Reset()
        {
            UseFadeInOut = _UseFadeInOut;
            FadeInStartAt = _FadeInStartAt;
            FadeInLast = _FadeInLast;
            FadeOutStartAt = _FadeOutStartAt;
            FadeOutLast = _FadeOutLast;
            FadeLoopCount = _FadeLoopCount;
            FadeLoopInterval = _FadeLoopInterval;
            UseAlpha = _UseAlpha;
            FadeAlpha = _FadeAlpha;
            // Elapsed time goes back to the 0 captured in Awake, so the cycle starts over.
            m_Elapse = _m_Elapse;
        }
        void Memory()
        {
            _UseFadeInOut = UseFadeInOut;
            _FadeInStartAt = FadeInStartAt;
            _FadeInLast = FadeInLast;
            _FadeOutStartAt = FadeOutStartAt;
            _FadeOutLast = FadeOutLast;
            _FadeLoopCount = FadeLoopCount;
            _FadeLoopInterval = FadeLoopInterval;
            _UseAlpha = UseAlpha;
            _FadeAlpha = FadeAlpha;
            _m_Elapse = m_Elapse;
        }

        void Start()
        {
            // Passing true includes inactive children, so renderers that are switched on later
            // still fade.
            rds = gameObject.GetComponentsInChildren<Renderer>(true);
            // With a delayed fade-in, every alpha is zeroed up front, matching the 0 that Update
            // computes before FadeInStartAt.
            if (UseFadeInOut && FadeInStartAt > 0)
            {
                for (int i = 0; i < rds.Length; i++)
                {
                    if (rds[i].material.HasProperty("_Color"))
                    {
                        Vector4 color = rds[i].material.GetVector("_Color");
                        color.w = 0f;
                        rds[i].material.SetVector("_Color", color);
                    }
                    if (rds[i].material.HasProperty("_TintColor"))
                    {
                        Vector4 color = rds[i].material.GetVector("_TintColor");
                        color.w = 0f;
                        rds[i].material.SetVector("_TintColor", color);
                    }                    
                }
            }
        }

        void Update()
        {
            if (rds == null)
            {
                return;
            }

            // Time advances before the early exits below, so the cycle keeps its place while
            // fading is switched off.
            m_Elapse += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!UseFadeInOut && !UseAlpha)
            {
                return;
            }

            float fUseFadeInOut = 0;
            if (UseFadeInOut)
            {
                // If the fade-in and fade-out overlap, the current alpha is left untouched.
                if (FadeOutStartAt < (FadeInStartAt + FadeInLast))
                {
                    return;
                }
                // One cycle is the fade-out end plus the gap; the defaults give 2 + 1 + 2 = 5
                // seconds.
                float totalLife = FadeOutStartAt + FadeOutLast + FadeLoopInterval;
                if (totalLife <= 0)
                {
                    return;
                }
                if (FadeLoopCount==0 ||  m_Elapse < totalLife * FadeLoopCount)
                {
                    // This is the time within the current cycle; at m_Elapse 7.5 with a 5-second
                    // cycle it is 2.5.
                    float curlife = m_Elapse - ((int)(m_Elapse / totalLife)) * totalLife;
                    if (curlife < FadeInStartAt)
                    {
                        fUseFadeInOut = 0;
                    }
                    else if (curlife < FadeInStartAt + FadeInLast)
                    {
                        // For example, FadeInStartAt 0 and FadeInLast 1 at curlife 0.5 give 0.5; a
                        // zero length jumps straight to full.
                        fUseFadeInOut = FadeInLast > 0 ? ((curlife - FadeInStartAt) / FadeInLast) : 1;
                    }
                    else if (curlife < FadeOutStartAt)
                    {
                        fUseFadeInOut = 1;
                    }
                    else if (curlife < FadeOutStartAt + FadeOutLast)
                    {
                        // This mirrors the fade-in: with the defaults, curlife 2.5 gives 1 - 0.5 /
                        // 1 = 0.5.
                        fUseFadeInOut = FadeOutLast > 0 ? (1 - (curlife - FadeOutStartAt) / FadeOutLast) : 0;
                    }
                    else if (curlife < totalLife)
                    {
                        //Loop
                        fUseFadeInOut = 0;
                    }
                }
            }

            float fAlpha = 1;
            if (UseAlpha)
            {
                // The default of 128 gives about 0.502.
                fAlpha = FadeAlpha / MaxAlpha;
            }

            float fColor;
            if (UseFadeInOut)
            {                
                // For example, 0.502 times 0.5, halfway through the fade-in, gives about 0.251.
                fColor = (fAlpha) * fUseFadeInOut;
            }
            else
            {
                fColor = fAlpha;
            }

            // Only alpha (w) is replaced; the colour channels read back from each material are
            // kept.
            for (int i = 0; i < rds.Length; i++)
            {
                if (rds[i].material.HasProperty("_Color"))
                {
                    Vector4 color = rds[i].material.GetVector("_Color");
                    color.w = fColor;
                    rds[i].material.SetVector("_Color", color);
                }
                if (rds[i].material.HasProperty("_TintColor"))
                {
                    Vector4 color = rds[i].material.GetVector("_TintColor");
                    color.w = fColor;
                    rds[i].material.SetVector("_TintColor", color);
                }
            }
        }
    }
