/*
 * Keeps a pool of StageHoloController instances under m_onlyHolos sized to m_interations, and
 * draws gizmo spheres at evenly spaced points on a bezier. Start clears the children and fills the
 * pool. Each Update drops destroyed entries, trims or grows the pool to the count, and rebuilds
 * when the m_renew flag is set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelProgressionBezier : MonoBehaviour
{
    const int K_STAGES_PER_SHORTCUTS = 6;

    [SerializeField]
    private TransformBezier m_bezier;

    [SerializeField]
    private GameObject m_stageHolo;

    [SerializeField]
    private Transform m_onlyHolos;

    [SerializeField]
    private int m_interations;

    [SerializeField]
    private int m_worldId = 0;

    [SerializeField]
    private int m_shortcut = 0;

    [SerializeField]
    private bool m_renew = false;

    private List<StageHoloController> m_gameObjects = new List<StageHoloController>();

    private void Start()
    {
        Renew();        
    }

    private void Renew()
    {
        // The list keeps references to the destroyed children, so the fill loop below adds only
        // while the list is short. Update later drops those entries and tops the pool back up.
        for (int c = m_onlyHolos.childCount - 1; c >= 0; --c)
        {
            DestroyImmediate(m_onlyHolos.GetChild(c).gameObject);
        }
        while (m_gameObjects.Count < m_interations)
        {
            GameObject g = Instantiate(m_stageHolo);
            g.transform.parent = m_onlyHolos;
            g.transform.localScale = Vector3.one;
            StageHoloController sh = g.GetComponent<StageHoloController>();
            m_gameObjects.Add(sh);
        }
    }

    void Update()
    {
        if (m_stageHolo == null || m_onlyHolos == null) return;

        if (m_renew)
        {
            m_renew = false;
            Renew();
        }

        for (int i = m_gameObjects.Count - 1; i >= 0; --i)
        {
            // Unity's equality check reports destroyed objects as null, so this removes them.
            if (m_gameObjects[i] == null) m_gameObjects.RemoveAt(i);
        }

        while (m_gameObjects.Count > m_interations)
        {
            DestroyImmediate(m_gameObjects[m_gameObjects.Count - 1].gameObject);
            m_gameObjects.RemoveAt(m_gameObjects.Count - 1);
        }
        while (m_gameObjects.Count < m_interations)
        {
            // Unlike Renew, instances grown here are not reset to unit local scale.
            GameObject g = Instantiate(m_stageHolo);
            g.transform.parent = m_onlyHolos;
            m_gameObjects.Add(g.GetComponent<StageHoloController>());
        }
    }

    private void OnDrawGizmos()
    {
        if( m_interations > 0 )
        {
            float k_fraction = 1f / m_interations;
            // Draws m_interations + 1 points, including both ends; for example, 4 gives t = 0,
            // 0.25, 0.5, 0.75, 1.
            for( int i = 0; i <= m_interations; i ++ )
            {
                float bezierIn = k_fraction * i;
                Gizmos.DrawWireSphere( m_bezier.GetPoint( bezierIn ) , 0.025f );
            }
        }
    }
}
