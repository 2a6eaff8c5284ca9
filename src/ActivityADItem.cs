/*
 * Shows an activity advert with its icon and a countdown that is refreshed each second from the
 * Oscillator. Festival activities hide the time, and alliance boss activities show
 * ActivityManager's portal time string. Other activities insert the remaining time into the
 * localized TimePre text, using the total remaining time for round activities. The tick
 * subscription stops once the remaining time is no longer positive, and Clear disposes the icon
 * and stops it as well.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityADItem : MonoBehaviour
{
    public UILabel timeLabel;
    private string timePre = string.Empty;

    public Icon icon;

    private string pre;

    private ActivityBaseUIData _basedata;

    public GameObject timeContent;

    public void SetData(ActivityBaseUIData basedata)
    {
        // When called again with the same object, only the time is refreshed; the icon and the
        // subscription are kept.
        if (basedata == _basedata)
        {
            _basedata = basedata;
            RefreshTime();
            return;
        }
        _basedata = basedata;
        timePre = _basedata.TimePre;
        icon.FeedData(_basedata.GetADIconData());
        RemoveEventHandler();
        AddEventHandler();
        RefreshTime();
    }

    int GetRemainTime()
    {
        return _basedata.GetRemainTime();
    }

    void RefreshTime()
    {
        if (_basedata.Type == ActivityBaseUIData.ActivityType.Festival)
        {
            NGUITools.SetActive(timeContent, false);
            timeLabel.text = string.Empty;
            
            return;
        }
        NGUITools.SetActive(timeContent, true);
        // The positive check uses GetRemainTime even for round activities, and only afterwards is
        // the value replaced by the total. A round activity whose current round has ended
        // therefore stops ticking even if later rounds remain.
        int remainTime = GetRemainTime();
        if (_basedata.Type == ActivityBaseUIData.ActivityType.AllianceBoss)
        {
            timeLabel.text = ActivityManager.Intance.GetPortalTimeStr();
        }
        else if (remainTime > 0)
        {
            if(_basedata is RoundActivityUIData)
            {
                RoundActivityUIData roundData = _basedata as RoundActivityUIData;
                remainTime = roundData.GetTotalRemainTime();
            }
            Dictionary<string, string> para = new Dictionary<string, string>();
            para.Add("1", Utils.FormatTime(remainTime, true, true));
            timeLabel.text = ScriptLocalization.GetWithPara(timePre, para, true);
        }
        else
        {
            // After the subscription stops, the label keeps its last text until SetData is called
            // with a different object.
            RemoveEventHandler();
        }
      
    }

    public void OnClickHandler()
    {
        _basedata.DisplayActivityDetail();
    }

    private void AddEventHandler()
    {
        Oscillator.Instance.secondEvent += Process;
    }

    private void Process(int time)
    {
        RefreshTime();
    }

    private void RemoveEventHandler()
    {
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= Process;
        }
    }

    public void Clear()
    {
        icon.Dispose();
        RemoveEventHandler();
    }
}
