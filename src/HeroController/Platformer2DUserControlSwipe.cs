using System;
using UnityEngine;
using DG.Tweening;

namespace HeroController{
[RequireComponent(typeof (PlatformerCharacter2D))]
public class Platformer2DUserControlSwipe : MonoBehaviour
{
	[Serializable]
    public class KeyBoardInput{
    	public bool isBtDown;
    	public bool isTap=false;
    	public bool isJump=false;
    	public bool isRoll=false;
        public Vector2 joystickSpeed=  Vector2.zero;

    }
	public KeyBoardInput keyBoardInput;
    public float minSwipeVal = 15;
    public float minScaleDiffSwipeHorizontalAndVertical = 4; // eg: if up and right vector scale is 100 and 20, then ignore the vertical scale

    private PlatformerCharacter2D m_Character;
    [ReadOnly][SerializeField] Vector2 joystickSpeed=  Vector2.zero;
    private bool m_Jump;
    private bool m_Attack;
	[SerializeField][ReadOnly] bool m_block;
    float speedX;
    private Player _player;
    Player player{
        get{
            if(_player==null) _player = AppManager.player;
            return _player;
        }
    }
    bool isBtDown;
    bool isTap;
    public bool isKeyBoardInput = true;
    EasyTouch.SwipeDirection gesture;
    public bool isTooEarly = true;
    private void Awake()
    {
        m_Character = GetComponent<PlatformerCharacter2D>();
        isKeyBoardInput = false;
        
    }

    void ResetAttack(){
        m_Attack = false;
    }
    private void FixedUpdate(){
        if (!AppManager.isControlAllowed) return;
        if(Time.time>0f){
            ApplyJoystickInput();
        }
    }

    public static void ClearLog() {
#if UNITY_EDITOR
		var assembly = System.Reflection.Assembly.GetAssembly(typeof(UnityEditor.Editor));
		var type = assembly.GetType("UnityEditor.LogEntries");
		var method = type.GetMethod("Clear");
		method.Invoke(new object(), null);
#endif
	}
    public void SetJoystickSwipeData(Vector2 p_speed, EasyTouch.SwipeDirection p_gesture){
        joystickSpeed = p_speed;
        gesture = p_gesture;
    }

    public void SetButtonInputDataLongTap(bool p_isBtDown){
        isBtDown = p_isBtDown;
    }

    public void SetButtonInputDataTap(bool p_isTap){
        isTap = p_isTap;
    }
    public void SetButtonInputDataReset(bool p_isTap = false, bool p_isBtDown=false){
        isBtDown = p_isBtDown;
        isTap = p_isTap;
        
    }
    void ApplyJoystickInput()
    {

        CheckIfSwipeDirectionIgnore();
        bool isJump = false;
        bool isRoll = false;
        if(gesture == EasyTouch.SwipeDirection.Up ||gesture == EasyTouch.SwipeDirection.UpRight ||gesture == EasyTouch.SwipeDirection.UpLeft ){
            isJump = true;
        }
        if(gesture==EasyTouch.SwipeDirection.Right || gesture ==EasyTouch.SwipeDirection.UpRight ||gesture ==EasyTouch.SwipeDirection.DownLeft ||gesture ==EasyTouch.SwipeDirection.DownRight ||gesture ==EasyTouch.SwipeDirection.Left ||gesture ==EasyTouch.SwipeDirection.UpLeft){
            isRoll = true;
        }
        player.isBlocking = isBtDown;


        if(isTooEarly){
            Invoke("ResetTooEarly",0.1f);
            isJump = false;
            isTap = false;
            isRoll = false;
            isBtDown = false;
        }else{
            m_Character.Move(joystickSpeed.x, isJump , isTap, isBtDown,isRoll);
        }
        ResetVal();


    }
    void ResetTooEarly(){
        isTooEarly = false;
    }
    void ResetVal(){
        isTap = false;
        joystickSpeed=  Vector2.zero;
        gesture =  EasyTouch.SwipeDirection.None;
    }

    float joystickSpeedY_prev;
    float joystickSpeedX_prev;

    void CheckIfSwipeDirectionIgnore(){
        if(Mathf.Abs(joystickSpeed.x) > Mathf.Abs(joystickSpeed.y)){//If x is bigger than y
            if(Mathf.Abs(joystickSpeed.y)*minScaleDiffSwipeHorizontalAndVertical < (Mathf.Abs(joystickSpeed.x))){
                joystickSpeed.y=0;
            }
        }else{
            if((Mathf.Abs(joystickSpeed.x))*minScaleDiffSwipeHorizontalAndVertical < Mathf.Abs(joystickSpeed.y)){
                joystickSpeed.x=0;
            }
        }
    }

}
}
