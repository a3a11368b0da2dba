/*
 * Plays a queue of captioned slides one at a time. CreateCutscenes instantiates the CutScene
 * prefab from Resources and enqueues the slides. Update then pops the head of the queue into view,
 * clears it once its duration has passed or Skip is called, and destroys the whole object when
 * nothing is left. SkipSlide reaches the active controller through Singleton and reports whether
 * one existed.
 */
using System.Collections.Generic;
using UnityEngine;
using GALLAVEL;

public class CutSceneController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer m_background;
    [SerializeField]
    private SpriteRenderer m_illustration;
    [SerializeField]
    private tk2dTextMesh m_caption;

    private CutSceneSlide m_currentSlide = null;
    private float m_accTime = 0.0f;
    private List<CutSceneSlide> m_slides = new List<CutSceneSlide>();

    private void Update()
    {
        if (m_currentSlide != null)
        {
            m_accTime += Time.deltaTime;
            // The comparison is strictly greater, so a 7-second slide clears on the first frame
            // after 7 seconds have accumulated, and the next slide appears one frame later.
            if (m_accTime > m_currentSlide.Duration)
            {
                Skip();
            }
        } else if ( m_slides.Count > 0 )
        {
            SetSlide(m_slides[0]);
            m_slides.RemoveAt(0);
        } else
        {
            // Runs once the current slide is cleared and the queue is empty; it also runs on the
            // first frame if nothing was ever enqueued.
            Destroy(gameObject);
        }
    }

    private void SetSlide(CutSceneSlide slide)
    {
        m_currentSlide = slide;
        m_illustration.sprite = Resources.Load<Sprite>(slide.IllustrationPath);
        m_caption.SetLocalizedText(slide.Caption);
        m_accTime = 0.0f;
    }

    private void Skip()
    {
        m_currentSlide = null;
        m_accTime = 0.0f;
    }

    private void EnqueueCutscenes(IEnumerable<CutSceneSlide> slides)
    {
        foreach( var slide in slides )
        {
            Debug.Log( "Enqueue Cutscene " + slide.Caption);
        }

        m_slides.AddRange(slides);
    }

    public static CutSceneController CreateCutscenes(IEnumerable<CutSceneSlide> slides)
    {
        IEnumerator<CutSceneSlide> enumerator = slides.GetEnumerator();
        // An empty sequence returns null without loading or instantiating the prefab.
        if (!enumerator.MoveNext())
        {
            return null;
        }

        var prefab = Resources.Load("CutScene");
        var slidesContainer = Instantiate(prefab) as GameObject;
        CutSceneController csc = slidesContainer.GetComponent<CutSceneController>();
        // The prefab's root must carry a CutSceneController, otherwise csc is null here.
        csc.EnqueueCutscenes(slides);

        return csc;
    }

    public static bool SkipSlide()
    {
        CutSceneController csc = Singleton<CutSceneController>.Instance;
        if (csc == null)
        {
            return false;
        }
        else
        {
            csc.Skip();
            return true;
        }
    }
}
