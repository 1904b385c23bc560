/*
 * Serializable per-car record holding identity, unlock state and lifetime statistics. UpdateData
 * folds one finished run into the totals, and AccumulateMileageBy adds to the odometer. UnlockMe
 * marks the car unlocked and stores its name under UnlockedSomething. Specs shows the name once
 * the car is unlocked and the unlock description before that.
 */
using System;
using UnityEngine;

[Serializable]
public class CarData
{
    public int index;
    public string myName;
    public bool unlocked;
    public string unlockDescription;
    public float timeRecord;
    public float distanceRecord;
    public int odometer;
    public int games;
    public int itemsPicked;
    public int specialsFound;
    public float totalTime;

    public CarData(int index, string myName, bool unlocked, string unlockDescription)
    {
        this.index = index;
        this.myName = myName;
        this.unlocked = unlocked;
        this.unlockDescription = unlockDescription;
    }

    public void UpdateData(float timeScore, int crashCount, float traveledDistance, int itemsThisRound, bool specialFound)
    {
        games++;
        totalTime += timeScore;
        // The larger time is kept as the record, so a run of 35 after a record of 40 leaves 40.
        timeRecord = Mathf.Max(timeRecord, timeScore);
        distanceRecord = Mathf.Max(distanceRecord, traveledDistance);
        itemsPicked += itemsThisRound;
        if (specialFound)
            specialsFound++;
    }

    public void AccumulateMileageBy(int m)
    {
        odometer += m;
    }

    public void UnlockMe()
    {
        unlocked = true;
        PlayerPrefs.SetString("UnlockedSomething", myName);
    }

    public string Specs()
    {
        return unlocked ? myName : unlockDescription;
    }
}
