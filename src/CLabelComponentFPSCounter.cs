/*
 * Writes two frame-rate readings into the attached tk2d text mesh each frame. The first counts the
 * frame timestamps within the last m_sampleSecond seconds and divides by that window. The second
 * averages timeScale / deltaTime over updateInterval and only changes when the interval runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLabelComponentFPSCounter : AttachedComponent<tk2dTextMesh>
{
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    string m_updateFPS;
    public float m_sampleSecond = 0.5f;

    List<float> m_frame = new List<float>();

    public float updateInterval = 0.5F;
    string old = string.Empty;
    void Update()
    {
        // Example: 30 timestamps in a 0.5 s window give 60 FPS. The count is taken before old
        // stamps are pruned and before this frame's stamp is added.
        string newFPS = string.Format("{0:F2} FPS", m_frame.Count / m_sampleSecond);


        m_frame.RemoveAll(time => time < Time.time - m_sampleSecond);



        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            old = "\n" + string.Format("{0:F2} FPS", accum / frames);
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
        
        Attached.text = newFPS + old;

        Attached.Commit();


        m_frame.Add(Time.time);

    }
}
