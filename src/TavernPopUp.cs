/*
 * Shows a tavern's vikings for hire through a TavernVikingList, plus a countdown to the next
 * restock. Each frame it moves the list's magnets until closing starts. It refreshes the timer
 * text only when the shown hours or minutes change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TavernPopUp : MessageDialog
{
    private bool            _closing;
    private List<TavernInstance.TaverVikingData> _vikings;
    [SerializeField] private TavernVikingList         _list;
    [SerializeField] private tk2dTextMesh             _timmer;
    [SerializeField] private OverlapToleranceRandomClipFX _contractSFX;
    private DateTime        _nexRestock;
    /// <summary>
    /// Starting at int.MaxValue forces the first Update to write the timer text.
    /// </summary>
    private int             _lastHours = int.MaxValue; 
    private int             _lastMinutes = int.MaxValue;

    public void NextPage()        { _list.NextPage(); }
    public void PreviousPage()    { _list.PreviousPage(); }

    private void Awake() {
        OnClose.Register(BeforeClose);
    }

    private void BeforeClose() {
        _closing = true;
    }

    public void SetTavern(TavernInstance tavern) {
        _list.Reset(tavern.List(), tavern.RemoveViking);
        _title.SetText(tavern.name);
        _title.SetColor(EPopupTitleColor.Red);
        _nexRestock         = tavern.NextRestock;
    }

    private void OnDrawGizmos() {
        _list.OnDrawGizmos(transform);
    }

    private void Update() {
        if (!_closing) {
            _list.Update(transform);
        }

        if (_timmer != null) {
            DateTime currentTime = DateTime.Now;
            TimeSpan timeLeft    = _nexRestock.Subtract(currentTime);
            // Adding a minute rounds the display up: 1 h 29 min 30 s shows as 1 h 30 min. The end
            // text appears only once the restock time is a full minute past.
            timeLeft = timeLeft.Add(TimeSpan.FromMinutes(1));
            if (timeLeft < TimeSpan.Zero) {
                timeLeft = TimeSpan.Zero;
            }

            // Hours is the hour component, 0 to 23, so whole days are not shown.
            int hours =  timeLeft.Hours;
            int min   =  timeLeft.Minutes;

            if (hours != _lastHours || min != _lastMinutes) {

                string time = GALLAVEL.Localization.RosettaStone.Interpret(string.Format("HOURS_MINUTES&<{0}>&<{1}>", hours, min));
                
                if (min == 0 && hours == 0) {
                    _timmer.SetLocalizedText("TAVERN_TIMER_END");
                } else {
                    _timmer.SetLocalizedText(string.Format ("TAVERN_TIMER&<{0}>", time));
                }

                _lastMinutes = min;
                _lastHours   = hours;
            }
        }
    }
}
