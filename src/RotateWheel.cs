/*
 * Spins a wheel about its X axis to a target symbol. StartSpining turns the wheel forward by the
 * whole travel distance at once and builds a curve of angle over time. The curve winds back from
 * there to the target, dips slightly past it and then settles. FixedUpdate rotates the transform
 * each step by the gap between the curve value and totalRotatation until animTime has passed, and
 * IsSpinning reports whether that run is still going.
 */
using System;
using UnityEngine;

public class RotateWheel : MonoBehaviour
{
    public bool showlog;
    public float InitalroundsPerSecond = 1.5f;
    public float roundsPerSecond;
    public float decayFactor = .1f;
    public float minRoundsPerSepncd= 0.05f;
    public float noticeabDeltaAngle = 0.2f;
    public int numberOfSymbols;//num of symbols of the wheel
    public float totalRotatation;//current angle of the wheel, in reverese direaction
    public bool reanimate=true;

    private bool isSpinning = false;
    private int frontSymbolIndex;//the target forward symbol index
    public float frontSymbolAngle;//target symbol angle
    public float  a1;//first decay factor
    public float  a2;//second decayfactor
    public float  t1;//first decay time constant
    public float  t2;//2nd decay time constant
    public float animTime;//time of the bounce stop.
    public AnimationCurve animCurve;
    private float endTime;
    private float initAnimTime;
    public float dif;

    private float fastestwheelSpeed = 240f, fastestSpeedTime = 1.25f, fastwheelSpeed = 140f, bumpTime = 0.25f;


    void Start()
    {
        roundsPerSecond = InitalroundsPerSecond;
        totalRotatation = 126f;
        a1 = 18f;
        a2 = 9f;
        t1 = 0.6F;
        t2 = 0.3F;
    }
    public void StartSpining(int frontSymbolTargetIndex, float aanimTime, int addedrolls)
    {
        animTime = aanimTime;
        initAnimTime = Time.time;
        endTime = Time.time + animTime;
        // Brings the stored angle into 0 to 360 for any value above -3600; for example, -30
        // becomes 330.
        totalRotatation = (totalRotatation + 3600) % 360;
        isSpinning = true;

        if (reanimate)
        {
            frontSymbolIndex = frontSymbolTargetIndex;
            // With 7 symbols the step is 51.43 degrees.
            frontSymbolAngle = 360f / numberOfSymbols * frontSymbolIndex;
            // a1 falls between 0.08 and 0.09, so the overshoot a1 * 30 before the stop is about
            // 2.4 to 2.7 degrees.
            a1 = Math.Abs(UnityEngine.Random.value * 0.01f + 0.08f);
            // Example with animTime 3: (3 - 0.25 - 1.25) * 140 + 1.25 * 240 = 510 degrees, which
            // is added to the target angle.
            float travelDegrees = (animTime - bumpTime - fastestSpeedTime) * fastwheelSpeed + fastestSpeedTime * fastestwheelSpeed;
            float nextTotalRotation = frontSymbolAngle + travelDegrees;
            // Turns the wheel by the jump so that the curve's first key matches its actual angle.
            transform.Rotate(nextTotalRotation - totalRotatation, 0, 0);
            totalRotatation = nextTotalRotation;
            animCurve = new AnimationCurve(new Keyframe(0, totalRotatation),
                                            new Keyframe(fastestSpeedTime, (totalRotatation - fastestSpeedTime * fastestwheelSpeed)),
                                            new Keyframe(animTime - bumpTime * 1.3f, (frontSymbolAngle)),
                                            new Keyframe(animTime - bumpTime, frontSymbolAngle - (a1 * 30)), new Keyframe(animTime, frontSymbolAngle));

            for (int i = animCurve.length - 1; i >= 0; i--)
            {
                animCurve.SmoothTangents(i, 0.0f);
            }
        }
    }

    public bool IsSpinning()
    {
	    return isSpinning;
    }

    void FixedUpdate () 
    {
        if (isSpinning && Time.deltaTime > 0)
        {
		    if (showlog) {
			    Debug.Log("rotateUpdate()" + Time.time );		
		    }
            float CurveAngle = animCurve.Evaluate(Time.time- initAnimTime);
            float deltaAngle = (CurveAngle - totalRotatation);//no % 360 here: it screws the ending since it turns -100 to 260
            transform.Rotate(deltaAngle, 0, 0);
            totalRotatation += deltaAngle;
            // The run stops on the first step after endTime.
            if (Time.time > endTime) {
                isSpinning = false
            ;
            }
        }
    }
}
