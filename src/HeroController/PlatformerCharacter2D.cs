/*
 * Drives the player character through Move, which takes movement, jump, attack, parry and roll
 * input and decides which action wins. It then sets Rigidbody2D velocity and forces and passes
 * flags and speeds to the Animator2 wrapper and the follow camera. FixedUpdate separately works
 * out grounding from an overlap circle and needs several hits in a row, and that flag gates
 * jumping, rolling and horizontal control in Move. Invoke timers, or animation-completed callbacks
 * from a tk2d or Spine animator, clear the attack and roll flags. Speeds and jump force are read
 * live from GamePlayTuner.hero.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace HeroController
{
	public class PlatformerCharacter2D : MonoBehaviour
	{
		const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
		const float k_CeilingRadius = .01f; // Radius of the overlap circle to determine if the player can stand up

		
		public static PlatformerCharacter2D instance;
		public Vector2 _maxReached;
		public float freeze=0;
		
		/// <summary>
		/// Stores a value only when its y is greater than the stored y, so it keeps the highest
		/// value seen. After (0,3), setting (2,1) is ignored, while (0,5) replaces the whole
		/// vector, x included.
		/// </summary>
		public Vector2 maxReached
		{
			get
			{
				return _maxReached;
			}
			set
			{
				if(_maxReached.y < value.y) 
				{
					_maxReached = value;
				}
			}
		}
		
		public float _MaxSpeed = 10f;
		/// <summary>
		/// Each read overwrites the backing field with GamePlayTuner.hero.maxSpeed, so a value set
		/// here lasts only until the next get. The other tuned properties below work the same way.
		/// </summary>
		public float m_MaxSpeed
		{
			get
			{
				_MaxSpeed = GamePlayTuner.hero.maxSpeed;
				return _MaxSpeed;
			}
			set
			{
				_MaxSpeed = value;
			}
		}
		

		[SerializeField] float _JumpForce = 400f;                  // Amount of force added when the player jumps.
		public float m_JumpForce
		{
			get
			{
				_JumpForce = GamePlayTuner.hero.jumpForce;
				return _JumpForce;
			}
			set
			{
				_JumpForce = value;
			}
		}
		
		float _rollBoostSpeed_forward = 7f;
		public float rollBoostSpeed_forward
		{
			get
			{
				_rollBoostSpeed_forward = GamePlayTuner.hero.rollBoostSpeed_forward;
				return _rollBoostSpeed_forward;
			}
			set
			{
				_rollBoostSpeed_forward = value;
			}
		}

		float _rollBoostSpeed_backward = -15f;
		public float rollBoostSpeed_backward
		{
			get
			{
				_rollBoostSpeed_backward = GamePlayTuner.hero.rollBoostSpeed_backward;
				return _rollBoostSpeed_backward;
			}
			set
			{
				_rollBoostSpeed_backward = value;
			}
		}


		float _newMoveLerp = 0.1f;
		public float newMoveLerp
		{
			get
			{
				_newMoveLerp = GamePlayTuner.hero.newMoveLerp;
				return _newMoveLerp;
			}
			set
			{
				_newMoveLerp = value;
			}
		}

		public bool isCanJump = true;
		[SerializeField] bool isAirControl;
		[SerializeField] LayerMask m_WhatIsGround;          // A mask determining what is ground to the character
		private Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
		public bool isGrounded;           // Whether or not the player is grounded.
		private Transform m_CeilingCheck;   // A position marking where to check for ceilings

		/// <summary>
		/// Clears isJumping after a short delay. Until then, a landing detected in the frames right
		/// after takeoff cannot reset jumpIndex and the jump force.
		/// </summary>
		void isJumpingFix()
		{
			CancelInvoke("isJumpingFix");
			isJumping = false;
		}
		/// <summary>
		/// Re-allows jumping after the delay set on the first jump. While isCanJump is false, jump
		/// requests are dropped, so the second jump cannot fire immediately after the first.
		/// </summary>
		void isCanJumpFix()
		{
			isCanJump = true;
		}
		public bool isJumping;
		public bool isAttacking;
		[SerializeField][ReadOnly] bool isAirAttack;
		public bool isRolling;
		public bool isParring;
		public AttackTrigger attackTrigger;
		
		Animator2 animator2;
		private bool m_FacingRight = true;  // For determining which way the player is currently facing.
		
		
		Rigidbody2D m_Rigidbody2D;
		float newMove = 0f;
		/// <summary>
		/// Last move value handled by Move, after the roll and minMove changes.
		/// </summary>
		public float h; // move
		void Awake()
		{
			// SROptions reaches the hero through this field; the instance that ran Awake most
			// recently wins.
			instance = this;
			// Setting up references.
			m_GroundCheck = transform.Find("GroundCheck");
			m_CeilingCheck = transform.Find("CeilingCheck");
			animator2 = GetComponent<Animator2>();
			m_Rigidbody2D = GetComponent<Rigidbody2D>();
		}

		[SerializeField][ReadOnly] int isGrounded_numPrev;
		[SerializeField][ReadOnly] bool isGrounded_temp;
		public Rigidbody2D m_Rigidbody2D_2;
		public CamFollow2 camFollow2;
		public int jumpMax = 2;
		int jumpIndex;

		public float m_JumpForceTemp;
		public float doubleJumpMultiplicator = 0.3f;
		
		Tween jumpTempTween;

		[Range(0f,0.5f)]
		public float delayHit = 0.1f;
		
		[SerializeField][ReadOnly]
		int serieAttack;
		[ReadOnly][SerializeField] public bool isAllowToRegisterAttack;

		[SerializeField][ReadOnly]
		int serieAttackMax = 1;
		[Range(0.05f,0.4f)]
		public float minMove = 0.1f;
		[Range(0f,1f)]
		public float vlowDownVelocity_Factor = 0.9f;
		public float m_MaxSpeedTemp;
		public float maxVelocityY = 1f;
		[Range(0f,1f)]
		public float multiplicatorMoveIfRoolAndJump = 0.33f;
		
		public void Start()
		{
			// Animation events are hooked only after 3.5 seconds, so events fired before then do
			// not reach OnAnimEventTrigger.
			Invoke("SetEventLsitener", 3.5f);
		}
		/// <summary>
		/// Hooks OnAnimEventTrigger to the tk2d animator when there is one; otherwise Animator2 is
		/// fetched again and the Spine interface is used.
		/// </summary>
		void SetEventLsitener()
		{
			//if is 2D
			if(animator2.anim2dtk_Interface)
			{
				animator2.anim2dtk_Interface.AnimationEventTriggered = OnAnimEventTrigger;
			}
			else
			{
				//else is spine
				animator2 = GetComponent<Animator2>();
				animator2.animSpine_Interface.AnimationEventTriggered = OnAnimEventTrigger;
			}
		}
		/// <summary>
		/// True once local y drops below -5; FixedUpdate then stops all processing for the hero.
		/// </summary>
		bool CheckIfMaxNegY()
		{
			if(transform.localPosition.y < -5f)
			{
				return true;
			}
			else
				return false;
		}
		private void FixedUpdate()
		{
			
			if(CheckIfMaxNegY())
			{
				// m_Rigidbody2D_2 is assigned only at the end of Move, so Move must have run at
				// least once before this point.
				m_Rigidbody2D_2.isKinematic = true;
				return;
			}
			// Grounding is worked out from scratch on every physics step.
			isGrounded = false;
			isGrounded_temp = false;
			// The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
			// This can be done using layers instead but Sample Assets will not overwrite your project settings.
			Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
			for (int i = 0; i < colliders.Length; i++)
			{
				// Skips the hero's own collider and trigger colliders, so only solid ground
				// counts.
				if (colliders[i].gameObject != gameObject && !colliders[i].isTrigger)
				{
					isGrounded_temp = true;
				}
			}

			// isGrounded turns true only on the third physics step in a row with a hit: the
			// counter goes 1, 2, 3, and 3 > 2. A single step with no hit resets the counter to 0.
			if(isGrounded_temp)
			{
				isGrounded_numPrev++;
				if(isGrounded_numPrev>2)
				{
					isGrounded = true;
				}
			}
			else
			{
				isGrounded_numPrev = 0;
			}

			animator2.SetBool("Ground", isGrounded);

			// Set the vertical animation
			if (!isGrounded && !AppManager.player.isDead)
			{
				CancelInvoke("ResetIsRolling2");
				animator2.Set_VSpeed(m_Rigidbody2D.velocity.y);
			}
		}

		/// <summary>
		/// tk2d completed-callback signature; clears the parry and removes the completed callback.
		/// </summary>
		void ResetIsParring(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
		{
			isParring = false;
			ResetAnimationCompleted();
		}
		void ResetIsParring()
		{
			isParring = false;
		}

		void ResetIsRolling(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
		{
			ResetIsRolling();
		}
		void ResetIsRolling()
		{
			CancelInvoke("ResetIsRolling2");
			isRolling = false;
			ResetAnimationCompleted();
		}
		void ResetIsAttacking(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
		{
			ResetIsAttacking();
		}
		/// <summary>
		/// Cancels every pending attack timer and runs OnHitEnd at once, so the hit window closes
		/// even if the 0.3 s timer had not fired. Also removes the completed callback.
		/// </summary>
		void ResetIsAttacking()
		{
			CancelInvoke("ResetIsAttacking2");
			CancelInvoke("ResetIsAttacking");
			CancelInvoke("OnHitStart");
			CancelInvoke("OnHitEnd");
			OnHitEnd();
			
			animator2.isAttacking = isAttacking = false;
			ResetAnimationCompleted();
			ShowAttackTrigger( false );
		}
		
		/// <summary>
		/// The tk2d and Spine overloads both reduce the event to its string name and pass it to the
		/// string handler.
		/// </summary>
		void OnAnimEventTrigger(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
		{
			OnAnimEventTrigger(clip.GetFrame(frameNo).eventInfo);
			
		}
		void OnAnimEventTrigger(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			OnAnimEventTrigger(e.Data.Name, state);
		}
		
		void OnAnimEventTrigger(string val, Spine.AnimationState state = null)
		{
			// Only step_event has an effect; every other name is ignored, and the hit window is
			// driven by the OnHitStart and OnHitEnd calls made in Move.
			switch(val)
			{
				case "step_event":
					AudioList.PlaySound("FOOTSTEP_Run_Trainers_Asphalt_RR1_mono");
					break;
				
				case "hit_start":
					break;
				
				case "hit_end":
					break;
				
				default:
					break;
			}
		}
	
		/// <summary>
		/// Shows the attack trigger and opens the window in which Move queues a chained attack in
		/// serieAttack.
		/// </summary>
		void OnHitStart()
		{
			ShowAttackTrigger(true);
			isAllowToRegisterAttack = true;
		}
		void OnHitEnd()
		{
			isAllowToRegisterAttack = false;
			ResetAnimationEventTriggered();
			ShowAttackTrigger( false );
		}
	
		
		public void ShowAttackTrigger(bool isTrigger)
		{
			attackTrigger.gameObject.SetActive(isTrigger);
		}

		/// <summary>
		/// Removes factor times deltaTime of the current velocity on each call. With a factor of
		/// 0.9 and a 0.02 s step, 1.8% is lost, so a speed of 10 becomes 9.82.
		/// </summary>
		void SlowDownVelocity()
		{
			m_Rigidbody2D.velocity -= m_Rigidbody2D.velocity * vlowDownVelocity_Factor * Time.deltaTime;
		}
		/// <summary>
		/// Expected once per frame with the current input. Returns with no effect when the body is
		/// missing, time is paused or control is not allowed. Otherwise it handles parry, attack,
		/// roll, jump and movement in that order.
		/// </summary>
		public void Move(float move, bool jump, bool attack, bool parry = false, bool roll=false)
		{
			if(!m_Rigidbody2D)
			{
				return;
			}
			if(Time.timeScale==0f)
			{
				return;
			}
			if(!AppManager.isControlAllowed)
			{
				return;
			}
			// A parry lasts only while the parry input is held; releasing it clears the flag at
			// once.
			if(!parry)
			{
				ResetIsParring();
			}
			// A parry can start only when no attack, parry or roll is running. While parrying, the
			// hero only slows down and the rest of Move is skipped.
			if(!isAttacking && !isParring && !isRolling)
			{
				isParring = parry;
				if(parry) //on peut pas faire autre chose en même temps en gros..
				{
					animator2.SetBool("parry", parry);
				}
			}
			

			if(isParring)
			{
				SlowDownVelocity();
				return;
			}


			// ATTACK
			if(serieAttack>0 && !isAttacking)
			{
				// A queued chained attack is used as soon as the current attack ends, as if attack
				// had been pressed this call.
				serieAttack--;
				attack = true;
			}

			// Presses made during the hit window queue another attack, up to serieAttackMax (1 by
			// default).
			if(isAttacking && attack && serieAttack < serieAttackMax && isAllowToRegisterAttack)
			{
				serieAttack++;
			}

			// A new attack starts when nothing else is running, or in any state once both jumps
			// are spent (jumpIndex 2).
			if((!isAttacking && !isParring && !isRolling && !isAirAttack)
			   || jumpIndex==2)
			{
				if(attack)
				{
					// An air attack sets isAirAttack, which stays set until landing. A ground
					// attack also shows the trigger at once, closes the hit window after 0.3 s and
					// schedules ResetIsAttacking after 0.45 s.
					if(!isGrounded)
					{
						animator2.isAirAttack = isAirAttack = true;
						SetAnimationEventTriggered_EventTrigger();
						Invoke("ResetIsAttacking", 0.45f);
						
					}
					else
					{
						animator2.isAttacking = isAttacking = attack;
						SetAnimationCompleted_ResetIsAttacking();
						SetAnimationEventTriggered_EventTrigger();
						Invoke("ResetIsAttacking",0.45f);
						animator2.SetBool("Attack", true);
						OnHitStart();
						Invoke("OnHitEnd",0.3f);
					}
				}
			}



			// Cancel other action
			if(isAttacking)
			{
				// While a ground attack runs, the hero only slows down, and roll, jump and
				// movement are skipped for this call.
				if(!isAirAttack)
				{
					SlowDownVelocity();
				}
				return;
			}
		
			
			if(isRolling)
			{
				// During a roll the input direction is ignored.
				move = 0;
			}

			//roll
			if(!isRolling)
			{
				if(isGrounded || isAirControl)
				{
					// A roll starts only on the ground or with air control. move becomes the
					// backward boost for any input that is not positive, zero included.
					isRolling = roll;
					if(roll)
					{
						if(move>0)
						{
							move = rollBoostSpeed_forward;
						}
						else
						{
	                         move = rollBoostSpeed_backward;
						}
						AnimationCompleted_ResetIsRolling();
						Invoke("ResetIsRolling2", 1f);
						if(!jump)
						{
							animator2.SetBool("roll", roll);
						}

					}
				}
			}
			
			if(!roll)
			{
				// When roll is false, move is set to minMove, replacing the value it had so far.
				move = minMove;
			}
		
			//jump
			if (isGrounded)
			{
				// Being grounded restores jumping. jumpIndex, the jump force and any running tween
				// are reset only once isJumping has cleared and no jump is requested.
				CancelInvoke("isCanJumpFix");
				isCanJump = true;
				if(!isJumping && !jump)
				{
					jumpIndex = 0;
					m_JumpForceTemp = m_JumpForce;
					if(jumpTempTween!=null)
					{
						jumpTempTween.Kill();
					}
				}
			}

			if(!isCanJump)
			{
				jump = false;
			}

			// Allows up to jumpMax jumps (2 by default), and none during an air attack.
			if(jumpIndex < jumpMax && jump && !isAirAttack)
			{
				isJumping = true;
				DarkTonic.MasterAudio.MasterAudio.PlaySound("jump", 1f, null, 0f, null, false, false);
				
				CancelInvoke("isJumpingFix");
				// k_GroundedRadius (0.2) is reused here as a delay in seconds.
				Invoke("isJumpingFix", k_GroundedRadius);
				isCanJump = false;
				if(jumpIndex == 0)
				{
					CancelInvoke("isCanJumpFix");
					Invoke("isCanJumpFix", k_GroundedRadius);
				}
				jumpIndex ++;
				
				if(jumpTempTween!=null)
				{
					jumpTempTween.Kill();
				}
				// A jump from the ground uses the full m_JumpForce. Afterwards the force is cut
				// for the next jump: with a jump force of 400 and a multiplier of 0.3, a double
				// jump gets 120.
				if(isGrounded)
				{
					m_JumpForceTemp = m_JumpForce;
				}
				isGrounded = false;
				animator2.SetBool("Ground", false);
				
				// Vertical speed is set to zero before the force is added, so a double jump is not
				// weakened by falling speed.
				Vector2 tempVec = m_Rigidbody2D.velocity;
				tempVec.y *= 0f;
				m_Rigidbody2D.velocity = tempVec;
				m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForceTemp));
				maxReached = m_Rigidbody2D.velocity;
				
				m_JumpForceTemp = m_JumpForce * doubleJumpMultiplicator;
			}

			if (isGrounded || isAirControl)
			{
				
				// Move the character
				m_MaxSpeedTemp = 0f;

				if (!isRolling && !isAttacking)
					animator2.Set_HSpeed(move);
				
				// newMove eases toward move by _newMoveLerp on each call. With 0.1, going from 0
				// toward 1 gives 0.1, then 0.19.
				newMove = Mathf.Lerp(newMove, move, _newMoveLerp);
				// The deltaTime * 50 factor equals 1 at a 0.02 s step, so a max speed of 10 gives
				// 10 * 0.02 * 50 = 10.
				m_MaxSpeedTemp = m_MaxSpeed * Time.deltaTime * 50f;
				if(jump && isJumping)
				{
					// On the call where a jump starts, horizontal speed is scaled down by
					// multiplicatorMoveIfRoolAndJump.
					newMove = newMove * multiplicatorMoveIfRoolAndJump;
				}
				m_Rigidbody2D.velocity = new Vector2(newMove*m_MaxSpeedTemp, m_Rigidbody2D.velocity.y);
			}

			// A roll that leaves the ground ends on the next grounded call. An air attack keeps
			// the trigger shown until landing, when it is hidden and the flag is cleared.
			if(!isGrounded)
			{
				if(isRolling)
				{
					iStopRollingNextTimeGrounded = true;
				}
				if(animator2.isAirAttack)
				{
					attackTrigger.gameObject.SetActive(true);
				}
			}
			else
			{
				if(iStopRollingNextTimeGrounded)
				{
					iStopRollingNextTimeGrounded = isRolling = false;
				}
				if(animator2.isAirAttack)
				{
					attackTrigger.gameObject.SetActive(false);
					ResetAnimationEventTriggered();
					animator2.isAirAttack = isAirAttack = false;
				}
			}

			// A nonzero freeze divides the velocity on each call, so a freeze of 2 halves it, and
			// upward speed is then capped at maxVelocityY.
			if(freeze!=0)
			{
				m_Rigidbody2D.velocity = m_Rigidbody2D.velocity / freeze;
			}
			if(freeze != 0)
			{
				m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, Mathf.Min(m_Rigidbody2D.velocity.y, maxVelocityY));
			}
			camFollow2.UpdateCam(m_Rigidbody2D.velocity, move);

			// Stored for FixedUpdate's fall check.
			m_Rigidbody2D_2 = m_Rigidbody2D;
			h = move;
		}

		bool iStopRollingNextTimeGrounded;
		void ResetAnimationEventTriggered()
		{
		}
		void SetAnimationEventTriggered_EventTrigger()
		{
		}
		/// <summary>
		/// Ends the attack when the animation completes. With tk2d the callback is simply set; with
		/// Spine the pending 0.45 s timer is canceled and the Spine callback is used instead.
		/// </summary>
		void SetAnimationCompleted_ResetIsAttacking()
		{
			if( animator2.anim2dtk_Interface != null )
			{
				animator2.anim2dtk_Interface.AnimationCompleted = ResetIsAttacking;
			}
			else
			{
				CancelInvoke("ResetIsAttacking");
				animator2.animSpine_Interface.AnimationCompleted = ResetIsAttacking;
			}
		}

		/// <summary>
		/// With tk2d the roll ends when the animation completes. With Spine, durationX is 0, so the
		/// roll always ends through a 0.5 s timer.
		/// </summary>
		void AnimationCompleted_ResetIsRolling()
		{
			if( animator2.anim2dtk_Interface != null )
			{
				animator2.anim2dtk_Interface.AnimationCompleted = ResetIsRolling;
			}
			else
			{
				float durationX = 0;
				if(durationX <= 0)
				{
					Invoke("ResetIsRolling", 0.5f);
				}
				else
				{
					animator2.animSpine_Interface.AnimationCompleted = ResetIsRolling;
				}
			}

		}

		void ResetAnimationCompleted()
		{
			if( animator2.anim2dtk_Interface != null )
			{
				animator2.anim2dtk_Interface.AnimationCompleted = null;
			}
			else
			{
				animator2.animSpine_Interface.AnimationCompleted = null;
			}
		}

		/// <summary>
		/// Flips facing by negating the x scale, which also mirrors child objects such as the
		/// ground and ceiling checks.
		/// </summary>
		private void Flip()
		{
			// Switch the way the player is labelled as facing.
			m_FacingRight = !m_FacingRight;

			// Multiply the player's x local scale by -1.
			Vector3 theScale = transform.localScale;
			theScale.x *= -1;
			transform.localScale = theScale;
		}
	}
}
