/*
 * Spins a UI wheel that slows to a halt and reports the sector it rests on. StartRotation sets a
 * speed and a duration, each raised by the same random 0–12 percent. Update then eases the speed
 * from its start value to zero with SmoothStep over that duration and rotates by speed times frame
 * time. Once the wheel has stopped, Update turns the z angle into a sector index and raises
 * OnRotationStopped.
 */
using UnityEngine;

public class SpinningWheelController : MonoBehaviour {
    [SerializeField]
    int numberOfSectors;

    float anglePerSector;
    RectTransform rectTransform;

    float rotatingSpeed;
    float currentRotatingSpeed;
    float rotationDuration;
    float startTime;

    bool isStarted;

    int rotatingDirection=1;

    public delegate void RotationStoppedDelegate(int selectedCircleSectorNumber);
    public static event RotationStoppedDelegate OnRotationStopped;

    void Awake(){
        rectTransform=GetComponent<RectTransform>();
        anglePerSector=360f/numberOfSectors;
    }

    void Update(){
        if(isStarted){
            if(currentRotatingSpeed>0){
                float percentage=(Time.time-startTime)/rotationDuration;
                currentRotatingSpeed=Mathf.SmoothStep(rotatingSpeed,0,percentage);

            } else {
                // With 8 sectors each spans 45 degrees, so a z angle of 100 gives sector 2.
                int sector = (int) (rectTransform.eulerAngles.z / anglePerSector);

                if(OnRotationStopped!=null) OnRotationStopped(sector);

                currentRotatingSpeed=0;
                isStarted=false;
            }

            rectTransform.Rotate(Vector3.forward,Time.deltaTime*rotatingDirection*currentRotatingSpeed);
        }
    }

    public void StartRotation(float speed,float duration){
        rotatingSpeed=speed;
        currentRotatingSpeed=rotatingSpeed;
        rotationDuration=duration;
        startTime=Time.time;

        float percentage=Random.Range(0.0f,12.0f);
        // With a speed of 300 and a roll of 10, the speed becomes 330; the duration is stretched
        // by the same roll.
        rotatingSpeed=rotatingSpeed+((percentage/100)*rotatingSpeed);
        rotationDuration=rotationDuration+((percentage/100)*rotationDuration);

        isStarted=true;

    }

    public void ResetRotation(){
        transform.rotation=Quaternion.identity;
    }
}
