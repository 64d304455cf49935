/*
 * Prize wheel. Spin picks a prize number by weight, then turns _Wheel five full turns plus that
 * many quarter turns over ten seconds, following a randomly chosen curve. When the spin ends it
 * shows the spin button again and logs the mapped prize value. The weights are summed once in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinWheel : MonoBehaviour
{
    [System.Serializable]
    public struct Spawnable
    {
        public int prizeno;
        public float weight;
    }

    [SerializeField]
    private Transform _Wheel;
    [SerializeField]
    private GameObject _Spin;
    public List<AnimationCurve> animationCurves;
    bool spinning;
    float anglePerItem;
    int turns;
    int itemNumber;
    public Spawnable[] spawnList;
    private float _totalSpawnWeight;

    private void Awake()
    {
        _totalSpawnWeight = 0f;
        foreach (Spawnable spawn in spawnList)
        {
            _totalSpawnWeight += spawn.weight;
        }
    }

    void Start()
    {
        spinning = false;
        // 360 / 4 is integer division and gives exactly 90, one quarter turn per item.
        anglePerItem = 360 / 4;
    }

    public void Spin()
    {
        _Spin.SetActive(false);
        turns = 5;
        itemNumber = GetPrize();

        // A prize number of 2 gives 1800 + 180 = 1980 degrees over 2 × 5 = 10 seconds.
        float maxAngle = 360 * turns + (itemNumber * anglePerItem);
        StartCoroutine(SpinTheWheel(2 * turns, maxAngle));
    }

    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        spinning = true;

        float timer = 0.0f;
        float startAngle = _Wheel.eulerAngles.z;
        // Subtracting the start angle makes the wheel finish at maxAngle wherever it began:
        // starting at 90 with a target of 1980, it turns 1890 degrees.
        maxAngle = maxAngle - startAngle;

        int animationCurveNumber = Random.Range(0, animationCurves.Count);

        while (timer < time)
        {
            //to calculate rotation
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            _Wheel.localEulerAngles = new Vector3(0, 0, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        // The final angle is set exactly after the loop, because the last sampled frame can stop
        // short of the end.
        _Wheel.localEulerAngles = new Vector3(0, 0, maxAngle + startAngle);
        spinning = false;
        _Spin.SetActive(true);

        int prize = 0;

        // Numbers 0–11 map to 10 + number, and any other value leaves prize at 0. The result is
        // only logged.
        switch (itemNumber)
        {
            case 0:
                prize = 10;
                break;
            case 1:
                prize = 11;
                break;
            case 2:
                prize = 12;
                break;
            case 3:
                prize = 13;
                break;

            case 4:
                prize = 14;
                break;
            case 5:
                prize = 15;
                break;
            case 6:
                prize = 16;
                break;
            case 7:
                prize = 17;
                break;
            case 8:
                prize = 18;
                break;
            case 9:
                prize = 19;
                break;
            case 10:
                prize = 20;
                break;
            case 11:
                prize = 21;
                break;
        }
        Debug.Log(prize);
    }

    private int GetPrize()
    {
        int index = 0;
        float roll = Random.value * _totalSpawnWeight;
        // Adds weights until the running total reaches the roll. With weights 1 and 3 (total 4)
        // and a roll of 2.5, the walk moves past 1 to index 1, stops at 4 and returns that entry's
        // prizeno. spawnList needs at least one entry, and the index never goes past the last one.
        float cur = spawnList[0].weight;
        while (roll > cur && index < spawnList.Length - 1)
        {
            index++;
            cur += spawnList[index].weight;
        }

        return spawnList[index].prizeno;
    }
}
