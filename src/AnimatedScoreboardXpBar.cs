/*
 * A viking's experience bar on the scoreboard: it grows from the XP at the level's start
 * (CBoard.s_levelBeginXP) to the XP now, calling the level-up action on each level gained.
 */
using System;
using UnityEngine;

public class AnimatedScoreboardXpBar : MonoBehaviour
{
    [SerializeField]
    private tk2dClippedSprite _bar;
    [SerializeField]
    private tk2dTextMesh _level;
    [SerializeField]
    private float _growSpeed = 0.5f;

    private IVikingData _data;
    private Action _onLevelUp;
    private int _endXp;
    private float _current; // level plus the progression inside it
    /// <summary>
    /// Same scale as _current: whole levels plus the progression inside the current one, here for
    /// the XP at the end.
    /// </summary>
    private float _target;
    private int _shownLevel;

    /// <summary>
    /// Zero before SetData and once the bar has reached its target.
    /// </summary>
    public float GrowSpeed
    {
        get { return _data != null && _current < _target ? _growSpeed : 0f; }
    }

    /// <summary>
    /// With no recorded start XP, the bar starts at the current XP and does not move. The label
    /// shows the XP gained.
    /// </summary>
    public void SetData(IVikingData data, AnimatedXpDeltaBar label, Action onLevelUp)
    {
        _data = data;
        _onLevelUp = onLevelUp;
        _endXp = data.XP;

        int beginXp;
        if (!CBoard.s_levelBeginXP.TryGetValue(data, out beginXp))
        {
            beginXp = _endXp;
        }

        _current = Position(beginXp);
        _target = Position(_endXp);
        _shownLevel = data.LevelEval(beginXp);

        if (label != null)
        {
            label.SetXp(_endXp - beginXp);
        }

        Show(_shownLevel, data.LevelProgressionEval(beginXp));
    }

    /// <summary>
    /// For example, level 3 with 0.4 of the way to level 4 gives 3.4.
    /// </summary>
    private float Position(int xp)
    {
        return _data.LevelEval(xp) + _data.LevelProgressionEval(xp);
    }

    private void Update()
    {
        if (_data == null || _current >= _target)
        {
            return;
        }

        // For example, growing from 3.4 to 5.2 at 0.5 per second takes 3.6 seconds and passes
        // levels 4 and 5 on the way.
        _current = Mathf.MoveTowards(_current, _target, _growSpeed * Time.deltaTime);

        int level;
        float progression;
        if (_current >= _target)
        {
            level = _data.LevelEval(_endXp);
            progression = _data.LevelProgressionEval(_endXp);
        }
        else
        {
            level = Mathf.FloorToInt(_current);
            progression = _current - level;
        }

        // The action is called at most once per frame. If one frame crosses two levels, only one
        // call is made.
        if (level > _shownLevel)
        {
            _shownLevel = level;
            if (_onLevelUp != null)
            {
                _onLevelUp();
            }
        }
        Show(level, progression);
    }

    private void Show(int level, float progression)
    {
        if (_bar != null)
        {
            _bar.ClipRect = new Rect(0f, 0f, progression, 1f);
        }
        if (_level != null)
        {
            _level.SetLocalizedText("<" + level);
        }
    }
}
