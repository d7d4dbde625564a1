/*
 * Shows a numeric counter as a truncated whole number. As a started time counter, Update subtracts
 * the real time elapsed between frames and stops at zero. initCounter sets the value and the mode
 * and can start the counter at once.
 */
using UnityEngine;

public class CounterScript : MonoBehaviour
{
    public tk2dTextMesh txtCounter;
    bool isTimeCounter;
    bool timeCounterStarted;
    float counter;
    float endTime;
    float lastTime;

    // Use this for initialization
    void Start()
    {
    }



    // Update is called once per frame
    void Update()
    {

        //todo el rato si el contador empezado esta a true disminuimos el contador a la vez que el tiempo
        if (isTimeCounter && timeCounterStarted)
        {
            // Subtracts the time since the previous frame, for example 10 becomes 9.5 after half a
            // second and shows 9.
            decreaseCounter(Time.time - lastTime);
            lastTime = Time.time;
        }
    }

    public void increaseCounter(float addToCounter)
    {
        counter += addToCounter;
        txtCounter.text = ((int)counter).ToString();
    }

    public void decreaseCounter(float deductToCounter)
    {
        counter -= deductToCounter;
        if (counter < 0)
        {
            // Clamping keeps the display from going negative.
            counter = 0;
        }
        txtCounter.text = ((int)counter).ToString();
    }

    public void startCounter()
    {
        timeCounterStarted = true;
        endTime = Time.time - counter;
        lastTime = Time.time;
    }

    public void pauseCounter()
    {
        timeCounterStarted = false;
    }

    public void resumeCounter()
    {
        // Resetting lastTime keeps the paused interval from being deducted on the first frame
        // after resuming.
        endTime = Time.time - counter;
        timeCounterStarted = true;
        lastTime = Time.time;
    }

    public void initCounter(float startTime, bool timeCounter, bool startNow)
    {
        txtCounter.text = ((int)startTime).ToString();
        counter = startTime;
        isTimeCounter = timeCounter;
        lastTime = Time.time;
        timeCounterStarted = false;
        if (startNow)
        {
            startCounter();
        }
    }

    public float getCounter()
    {
        return counter;
    }

    public bool IsTimeCounter
    {
        get { return isTimeCounter; }
        set { isTimeCounter = value; }
    }
}
