/*
 * Plays the AudioSource on this object and can remove the object after a delay, through the
 * manager that matches audioType, then calls a script callback. Play and SetLoop fetch the
 * AudioSource on first use; Pause does nothing until one of them has run. Play with autoDestroy
 * and Destroy both start the same delayed removal, which reads delayDestroyTime when it starts.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
    public LuaInterface.LuaFunction OnAudioDestroy;            //音效结束

    private AudioSource audioSource;
    public GameAudioType audioType;
    public bool autoDestroy = false;
    /// <summary>
    /// Seconds DestroyAudio waits before removing the object; Destroy overwrites it with its
    /// argument.
    /// </summary>
    public float delayDestroyTime = 10;
    public bool playAudio = true;

    public void Play()
    {
        if (playAudio)
        {
            if (audioSource == null)
                audioSource = gameObject.GetComponent<AudioSource>();

            audioSource.Play();

            if (autoDestroy)
                StartCoroutine(DestroyAudio());
        }
    }

    public void Pause()
    {
        if (audioSource != null)
        {
            audioSource.Pause();
        }
    }

    public void SetLoop(bool loop)
    {
        if (audioSource == null)
            audioSource = gameObject.GetComponent<AudioSource>();

        audioSource.loop = loop;
    }

    public void Destroy(float delayTime)
    {
        delayDestroyTime = delayTime;
        StartCoroutine(DestroyAudio());
    }

    private System.Collections.IEnumerator DestroyAudio()
    {
        // The type is copied before the wait, so changing audioType during the delay does not
        // change which manager removes the object.
        GameAudioType type = audioType;

        yield return new WaitForSeconds(delayDestroyTime);

        switch (type)
        {
            case GameAudioType.Model:
                SimpleFramework.Manager.ModelManager modelManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.ModelManager>("ModelManager");
                modelManager.DestroyModel(gameObject);
                break;

            case GameAudioType.Skill:
                SimpleFramework.Manager.SkillManager skillManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.SkillManager>("SkillManager");
                skillManager.DestroyEffect(gameObject);
                break;
        }

        // Types other than Model and Skill leave the object in place but still fire
        // OnAudioDestroy.
        OnDestroy();
    }

    void OnDestroy()
    {
        if (OnAudioDestroy != null)
        {
            OnAudioDestroy.Call();
        }
    }
}
