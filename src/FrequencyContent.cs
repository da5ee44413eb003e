/*
 * Stores a count paired with a moment in a form Unity's serializer keeps: only timeStr and
 * frequency are saved, so OnAfterDeserialize rebuilds time by parsing timeStr, which the
 * two-argument constructor writes as yyyy-MM-dd HH:mm:ss.
 */
using System;
using UnityEngine;

[Serializable]
public class FrequencyContent : ISerializationCallbackReceiver
{
    public string timeStr;
    [System.NonSerialized]
    public DateTime time;
    public int frequency;

    public FrequencyContent() {
    }

    public FrequencyContent(DateTime time, int frequency=0) {
        timeStr = string.Format("{0:yyyy-MM-dd HH:mm:ss}", time);
        this.time = time;
        this.frequency = frequency;
    }

    public void OnAfterDeserialize()
    {
        System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
        dtFormat.LongTimePattern = "yyyy-MM-dd HH:mm:ss";
        time = DateTime.Parse(timeStr , dtFormat);
    }

    public void OnBeforeSerialize()
    {
  
    }

    public string mToString() {
        return "timeStr:" + timeStr + " frequency:" + frequency;
    }
}
