/*
 * Singleton that tracks up to three loaded chapters (previous, current, next) and a list of saved
 * ChapterControllerConfig records keyed by chapter id. Chapters register through AddChapter, which
 * either records a fresh config or applies the saved one. RemoveChapter writes a chapter's state
 * back before dropping it. Slot placement is a handshake: whichever AssignNewChapter overload runs
 * second places the chapter, because the scene loader and the chapter's Start can arrive in either
 * order. ForwardChapter and BackwardChapter shift the slots and refresh limits and audio, while
 * the loading callbacks show and hide a panel and start the clouds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChapterManager : MonoBehaviour
{
    public static ChapterManager instance;

    public List<ChapterController> chapters;

    public List<ChapterControllerConfig> chapterConfigs;

    public ChapterController currentChapter;
    public ChapterController previousChapter;
    public ChapterController nextChapter;
    /// <summary>
    /// Holds a chapter that registered before its slot type was known, until
    /// AssignNewChapter(NewChapterType) places it.
    /// </summary>
    public ChapterController tempChapter;

    public Transform leftLimit;
    public Transform rightLimit;

    public bool butterFlydrawn = false;
    public bool butterFlyBeingChased = false;

    public string StartChapter = "";
    /// <summary>
    /// Slot type waiting for a chapter to register; None means nothing is pending.
    /// </summary>
    NewChapterType newChapterType = NewChapterType.None;
    public bool isLoading = false;
    public GameObject loadingPanel;
    /// <summary>
    /// Starts at 1 and stays there when UpdateLatestLevel finds no saved shape files.
    /// </summary>
    int latestLevel = 1;

    void Awake()
    {
        instance = this;
        currentChapter = null;
        previousChapter = null;
        nextChapter = null;
    }

    void Start()
    {
        UpdateLatestLevel();
        // The scene manager's initial load coroutine runs on this component, starting from
        // StartChapter.
        StartCoroutine(GameSceneManager.instance.InitialSceneLoad(StartChapter));
    }

    /// <summary>
    /// currentChapter must be set by now, because it is dereferenced without a check. Each loaded
    /// chapter reruns its start logic, which acts only if its shapes are drawn. Clouds are enabled
    /// now, and DeactivatePanel initialises them and hides the panel half a second later.
    /// </summary>
    public void LoadingScenesComplete()
    {
        currentChapter.RunStartLogic();
        if (previousChapter != null)
        {
            previousChapter.RunStartLogic();
        }

        if (nextChapter != null)
        {
            nextChapter.RunStartLogic();
        }

        CloudController.instance.EnableClouds();
        isLoading = false;
        StartCoroutine(DeactivatePanel());
    }

    /// <summary>
    /// Scans levels 1 to 14 and keeps the highest level whose saved shape file exists; gaps are
    /// allowed. Example: files for levels 1, 2, 3 and 5 give 5. Level 7 counts only when its 01, 02
    /// and 03 files all exist. The value is never lowered: if no file exists, the previous value
    /// stays.
    /// </summary>
    public void UpdateLatestLevel()
    {
        for(int i = 1; i < 15; i++)
        {
            if(i != 7)
            {
                if(ES2.Exists("Shape"+i.ToString()+"01.shape"))
                {
                    latestLevel = i; 
                }
            }else
            {
                if(ES2.Exists("Shape"+i.ToString()+"01.shape")  
                    && ES2.Exists("Shape"+i.ToString()+"02.shape") 
                     && ES2.Exists("Shape"+i.ToString()+"03.shape"))
                {
                    latestLevel = i;
                }
            }
        }
    }

    public int GetLatestLevel()
    {
        return latestLevel;
    }

        IEnumerator DeactivatePanel()
    {
        yield return new WaitForSeconds(0.5f);
        CloudController.instance.InitialiseClouds();
        loadingPanel.SetActive(false);
    }

    public void LoadingScenesStarted()
    {
        loadingPanel.SetActive(true);
    }

    /// <summary>
    /// Slot assignment runs first, so the chapter is placed whether or not it was seen before. A
    /// new id gets a snapshot config; a known id gets its saved config applied. The controller is
    /// added to chapters in both branches.
    /// </summary>
    public void AddChapter(ChapterController chapter)
    {
        AssignNewChapter(chapter);
        if (!MatchChapterID(chapter.id))
        {
            chapters.Add(chapter);

            chapterConfigs.Add(new ChapterControllerConfig(chapter));
        }
        else
        {
            chapters.Add(chapter);

            // MatchChapterID just returned true, so a stored config is found here rather than the
            // fallback.
            chapter.LoadChapterState(LoadExistingChapter(chapter));
        }
    }

    /// <summary>
    /// If no config has this chapter's id, nothing is saved, but the controller is still removed.
    /// </summary>
    public void RemoveChapter(ChapterController chapter)
    {
        UpdateChapterConfig(chapter);
        chapters.Remove(chapter);
    }

    public void StartDrawMode()
    {
    }

    bool MatchChapterID(int id)
    {
        foreach (ChapterControllerConfig ccc in chapterConfigs)
        {
            if (ccc.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The fallback snapshot is returned without being added to chapterConfigs.
    /// </summary>
    ChapterControllerConfig LoadExistingChapter(ChapterController chapter)
    {
        foreach (ChapterControllerConfig ccc in chapterConfigs)
        {
            if (ccc.id == chapter.id)
            {
                return ccc;
            }
        }
        return new ChapterControllerConfig(chapter);
    }

    void UpdateChapterConfig(ChapterController chapter)
    {
        for (int i = 0; i < chapterConfigs.Count; i++)
        {
            if (chapterConfigs[i].id == chapter.id)
            {
                chapterConfigs[i] = new ChapterControllerConfig(chapter);
                return;
            }
        }
    }

    /// <summary>
    /// Only currentState changes, and only for configs whose id matches a filled slot; ids and
    /// event configs stay as they are. AIControlledPlayer is stored as ClampedZoneFreeMovement, the
    /// same rule the config constructor uses. If two slots share an id, the later check wins.
    /// </summary>
    public void UpdateChapterConfig() // More of a save function, saves all the chapter states down to chapter configs
    {
        for (int i = 0; i < chapterConfigs.Count; i++)
        {
            if (currentChapter != null && currentChapter.id == chapterConfigs[i].id)
            {
                if (currentChapter.currentState != ChapterState.AIControlledPlayer)
                {
                    chapterConfigs[i].currentState = currentChapter.currentState;
                }
                else
                {
                    chapterConfigs[i].currentState = ChapterState.ClampedZoneFreeMovement;
                }
            }

            if (previousChapter != null && previousChapter.id == chapterConfigs[i].id)
            {
                if (previousChapter.currentState != ChapterState.AIControlledPlayer)
                {
                    chapterConfigs[i].currentState = previousChapter.currentState;
                }
                else
                {
                    chapterConfigs[i].currentState = ChapterState.ClampedZoneFreeMovement;
                }
            }

            if (nextChapter != null && nextChapter.id == chapterConfigs[i].id)
            {
                if (nextChapter.currentState != ChapterState.AIControlledPlayer)
                {
                    chapterConfigs[i].currentState = nextChapter.currentState;
                }
                else
                {
                    chapterConfigs[i].currentState = ChapterState.ClampedZoneFreeMovement;
                }
            }
        }
    }

    /// <summary>
    /// nextChapter must be set, because the new current chapter is dereferenced. The old previous
    /// chapter leaves the slots, and next stays empty until a chapter is assigned as Next.
    /// </summary>
    public void ForwardChapter()
    {
        previousChapter = currentChapter;
        currentChapter = nextChapter;
        nextChapter = null;
        rightLimit = currentChapter.rightLimit;
        leftLimit = currentChapter.leftLimit;

        ChangeChapterAudio();
    }

    /// <summary>
    /// Mirror of ForwardChapter: previousChapter must be set, and previous stays empty until a
    /// chapter is assigned as Previous.
    /// </summary>
    public void BackwardChapter()
    {
        nextChapter = currentChapter;
        currentChapter = previousChapter;
        previousChapter = null;
        rightLimit = currentChapter.rightLimit;
        leftLimit = currentChapter.leftLimit;

        ChangeChapterAudio();
    }

    /// <summary>
    /// If a chapter is already waiting, it is placed now. Otherwise the type is remembered for the
    /// chapter's own AddChapter call. Example: the loader calls this with Next first; when the
    /// chapter later starts, AssignNewChapter(controller) sees Next and sets nextChapter. Passing
    /// None while a chapter waits clears it without placing it.
    /// </summary>
    public void AssignNewChapter(NewChapterType nct) //Used for when a new chapter is loaded, which means the next or previous chapter has actually loaded in
    {
        newChapterType = nct;
        if (tempChapter != null)
        {
            switch (newChapterType)
            {
                case NewChapterType.Current:
                    {
                        currentChapter = tempChapter;
                        rightLimit = currentChapter.rightLimit;
                        leftLimit = currentChapter.leftLimit;
                        ChangeChapterAudio();
                        break;
                    }
                case NewChapterType.Next:
                    {
                        nextChapter = tempChapter;
                        break;
                    }
                case NewChapterType.Previous:
                    {
                        previousChapter = tempChapter;
                        break;
                    }
            }
            newChapterType = NewChapterType.None;
            tempChapter = null;
        }
    }

    /// <summary>
    /// Needs a non-null currentChapter; the music and the ambience are switched from its two track
    /// types.
    /// </summary>
    public void ChangeChapterAudio()
    {
        BackgroundMusicController.instance.ChangeAudio(currentChapter.chapterAudioType);
        BackgroundAmbienceController.instance.ChangeAudio(currentChapter.chapterAudioTypeAmbient);

    }

    /// <summary>
    /// With no type pending, the controller is parked in tempChapter, and a later registering
    /// chapter overwrites it before it is placed.
    /// </summary>
    public void AssignNewChapter(ChapterController newChapter) //Function declarations are awake, try and assign the chapter because we don't know whether assignment had been run before we get out of awake or not. this lets us know for sure
    {
        tempChapter = newChapter;
        if (newChapterType != NewChapterType.None)
        {
            switch (newChapterType)
            {
                case NewChapterType.Current:
                    {
                        currentChapter = tempChapter;
                        rightLimit = currentChapter.rightLimit;
                        leftLimit = currentChapter.leftLimit;
                        ChangeChapterAudio();
                        break;
                    }
                case NewChapterType.Next:
                    {
                        nextChapter = tempChapter;
                        break;
                    }
                case NewChapterType.Previous:
                    {
                        previousChapter = tempChapter;
                        break;
                    }
            }
            newChapterType = NewChapterType.None;
            tempChapter = null;
        }
    }
}
