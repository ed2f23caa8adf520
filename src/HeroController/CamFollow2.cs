/*
 * Moves the camera each frame to follow a target. X tracks the target plus a look-ahead from a
 * smoothed move direction and a start offset that tweens to zero. Y eases toward the target at
 * separate upward and downward rates. Z keeps its starting gap, and Y is clamped at a floor.
 * UpdateCam supplies the move direction.
 */
using UnityEngine;
using DG.Tweening;

namespace HeroController{
public class CamFollow2 : MonoBehaviour {

    public Transform target;
    Vector2 velocity;
    float moveDirection;
    float moveDirectionTemp;
    float lerpVal;
    [ReadOnly][SerializeField] float offsetZ;
    [ReadOnly][SerializeField]public float offsetX ;
    public float offsetXSpeed;
    public float lerpValUpward;
    public float lerpValDownward;
    public float lerpValForward=0.5f;
    public float lerpValBackInPosition=0.5f;


    public float yPosRestriction=-1;
    bool isForward = true;
    void Awake () {

    }
    void Start () {
        // The starting horizontal gap tweens to 0 over offsetXSpeed seconds, so the camera slides
        // from its scene position onto the target.
        offsetX = transform.position.x - target.position.x;
        DOTween.To(()=>offsetX, x=> offsetX=x, 0 , offsetXSpeed).SetEase(Ease.OutQuint);
        offsetZ = (transform.position - target.position).z;
    }
    void Update(){
        // side scroller
        UpdateX();
        // Keeps the camera at or above yPosRestriction.
        transform.position = new Vector3(transform.position.x,Mathf.Clamp(transform.position.y,yPosRestriction,float.PositiveInfinity),transform.position.z);
    }
    void UpdateY(){
        Vector3 posNoZ = transform.position;
        transform.position = posNoZ;
    }
    void UpdateX(){
        Vector3 posNoZ = target.position;
        posNoZ.z = offsetZ;
        // Look-ahead is twice the smoothed direction, e.g. a value of 1 puts the camera 2 units
        // ahead.
        posNoZ.x+= moveDirectionTemp*2 + offsetX;
        if(transform.position.y < target.position.y){
            posNoZ.y = Mathf.Lerp( transform.position.y,target.position.y, lerpValUpward*Time.deltaTime);
        }else{
            posNoZ.y = Mathf.Lerp( transform.position.y,target.position.y, lerpValDownward*Time.deltaTime);
        }


        transform.position = posNoZ;
        if(moveDirection!=0){
            if(moveDirection>0){
                isForward = true;
            }else{
                isForward =false;
            }
        }else{
            // With no input and the look-ahead settled at zero, no smoothing is needed.
            if(moveDirectionTemp==0){
                return;
            }
        }
        if(isForward){
            // The forward rate applies while the look-ahead grows toward the facing side. The back
            // rate applies while it shrinks, including when input drops to zero.
            if(moveDirection>moveDirectionTemp ){//if character turn
                lerpVal = lerpValForward;
            }else{
                lerpVal = lerpValBackInPosition;
            }
        }else{
            if(moveDirection>moveDirectionTemp ){//if character turn
                lerpVal =lerpValBackInPosition;
            }else{
                lerpVal = lerpValForward;
            }
        }
        moveDirectionTemp = Mathf.Lerp(moveDirectionTemp,moveDirection,lerpVal*Time.deltaTime);
        // Snapping near-zero values to 0 lets the early return above take effect.
        if(moveDirectionTemp<0.001f && moveDirectionTemp>-0.001f){
            moveDirectionTemp = 0;
        }
    }
    void FixedUpdate () {
        
    }
	public void UpdateCam(Vector2 p_velocity, float p_move){
		velocity = p_velocity;
        moveDirection = p_move;
	}
}
}
