using UnityEngine;

/// <summary>
/// Moves the player sprite in two modes chosen by GameMaster's state. On the title screen it walks
/// between x = -9 and 9, flipping the sprite and notifying BallMovement at each turn. In play it
/// runs the hold-and-release jump controls and simple gravity physics. All motion state is static
/// and shared with the static reset, Die and query methods called from elsewhere, such as Rock.
/// Holding the button adjusts the walk and builds holdTime, and releasing launches a jump whose
/// horizontal speed grows with the hold. Die and the LOST state play out the fall.
/// </summary>
public class PlayerMovement : MonoBehaviour {

	static bool jumping;
	static bool tapped_while_jumping;
	static float holdTime;

	const float HEIGHT = 1.4f;
	const float WIDTH = 0.8f;
	/// <summary>
	/// SPEED is only used multiplied by -3, which gives the entry walk of 3 units per second to the
	/// right.
	/// </summary>
	const float SPEED  = -1.0f;
	const float JUMP_SPEED  = 7.0f;
	/// <summary>
	/// x is clamped to [MIN_X, MAX_X] on every playing and lost frame, and MIN_Y is the floor that
	/// jumps land on.
	/// </summary>
	const float MAX_X = 2.5f;
	const float MIN_X = -2.5f;
	const float MIN_Y = -3.5f;
	const float MAX_Y = -1.8f;
	/// <summary>
	/// START_X is the start point of the entry walk. Mirrored, it is also the edge of isVisible's
	/// centre band, where -4 &lt; x &lt; 4.
	/// </summary>
	const float START_X = -4.0f;

	static Vector2 position;
	static Vector2 speed;
	static Vector2 gravity;

	static bool introDirectionRight=true;
	static bool startAnimation=false;
	
	private static Animator animator;

	static bool dead;

	void Start()
	{
		animator = (Animator) GetComponent (typeof (Animator));
		// The player starts off-screen to the left, walking right at 3 units per second. Gravity
		// is -20 units per second squared.
		position= new Vector2(-10.0f,MIN_Y);
		gravity=new Vector2(0.0f, -20.0f);
		speed=new Vector2(3.0f, 0.0f);
	}

	public static void resetToMenu()
	{
		dead=false;
		animator.SetInteger("state",10);
		position= new Vector2(-10.0f,MIN_Y);
		gravity=new Vector2(0.0f, -20.0f);
		speed=new Vector2(3.0f, 0.0f);
		
		introDirectionRight=true;
	}

	public static void reset()
	{
		dead=false;
		animator.SetInteger("state",10);
		
		jumping=false;
		tapped_while_jumping=false;
	}

	void Update () {

		if(GameMaster.getState()==GameState.GAMESTATE_TITLE)
		{
			if(introDirectionRight && position.x>=9.0f)
			{
				transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				speed=new Vector2(-3.0f, 0.0f);
				introDirectionRight=false;
				BallMovement.changeDirectioninMenu();

			}
			if(!introDirectionRight && position.x<=-9.0f)
			{
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				introDirectionRight=true;
				speed=new Vector2(3.0f, 0.0f);
				BallMovement.changeDirectioninMenu();
			}

			position += speed*Time.deltaTime;
			transform.position=position;

		}else{

			if(GameControl.getState() == PlayState.PLAYSTATE_WAITING_TO_START) //waiting
			{
				transform.position=position;
			}
			if(GameControl.getState() == PlayState.PLAYSTATE_PLAYING)
			{
				if(startAnimation)
				{
					transform.position=position;
					position.x+=(SPEED*-3.0f) *Time.deltaTime;
					
					if(transform.localScale.x!=1.0f)
					{
						transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
					
					// Starting at -4 and moving at 3 units per second, the walk passes MIN_X after
					// about 0.5 s. Play then begins with a backward drift of -3.
					if(position.x>MIN_X)
					{
						//reset stats, start playing
						speed=new Vector2(-3.0f, 0.0f);
						startAnimation=false;
					}
				}else
				{
					if(!dead) //Control Input
					{
						// Keydown yfor slower velocity
						if(Input.GetMouseButton(0))
						{
							holdTime+=Time.deltaTime;
							
							if(!jumping)
							{
								if(!tapped_while_jumping)
								{
									if(speed.x<0.0f)
									{
										speed.x=1.0f;
									}else
									{
										speed.x+=0.5f;
										
										if(speed.x>3.5f)
											speed.x=3.5f;
									}
								}
							}else{
								tapped_while_jumping=true;
							}
						}
						// Keyup for faster velocity
						if(Input.GetMouseButtonUp(0))
						{
							tapped_while_jumping=false;
							if(!jumping)
							{
								jumping=true;

								// A 0.6 s hold gives speed.x = 1.6. Within 0.2 of either wall the
								// whole vector is halved, and then speed.y is overwritten with
								// JUMP_SPEED, so only x stays halved.
								speed.x=1.0f+holdTime;
								holdTime=0.0f;
								
								if(System.Math.Abs(position.x-MAX_X) < 0.2f)
								{
									speed/=2.0f;
								}
								if(System.Math.Abs(position.x-MIN_X) < 0.2f)
								{
									speed/=2.0f;
								}
								speed.y=JUMP_SPEED;
								
								animator.SetInteger("state",3);
							}else{
								// A press and release in the air adds nothing to the next jump.
								holdTime=0.0f;
							}
						}
					}//!dead
					
					//Update
					position+= speed*Time.deltaTime;
					
					if(jumping)
					{
						speed+=gravity* Time.deltaTime;
						
						// Landing resets the drift to -3, or to 1 if the button was pressed during
						// the jump.
						if(position.y < MIN_Y) //floor
						{
							position.y=MIN_Y;
							
							speed.x=-3.0f;
							if(tapped_while_jumping)
						    {
								speed.x=1.0f;
							}
							
							speed.y=0.0f;
							jumping=false;
							
							animator.SetInteger("state",4);
							
							tapped_while_jumping=false;
						}
					}
					
					//Bounds
					if(position.x > MAX_X)
					{
						position.x=MAX_X;
					}
					if(position.x < MIN_X)
					{
						position.x=MIN_X;
					}
					
					//update Position
					transform.position=position;
				}
			}
			if(GameControl.getState() == PlayState.PLAYSTATE_LOST)
			{
				
				// After a loss, a fall in progress continues. Landing stops all motion and picks
				// animator state 7 if Die ran, otherwise 5. A player already on the ground stops
				// horizontally at once.
				position+= speed*Time.deltaTime;
				
				if(jumping)
				{
					speed+=gravity* Time.deltaTime;
					
					if(position.y < MIN_Y) //floor
					{
						position.y=MIN_Y;
						
						speed.x=0.0f;
						speed.y=0.0f;
						jumping=false;
						
						if(dead)
						{
							animator.SetInteger("state",7);
						}else{
							animator.SetInteger("state",5);
						}
						
					}
				}else //By Rock
				{
					speed.x=0.0f;
					animator.SetInteger("state",5);
				}
				
				//Bounds
				if(position.x > MAX_X)
				{
					position.x=MAX_X;
				}
				if(position.x < MIN_X)
				{
					position.x=MIN_X;
				}
				
				//update Position
				transform.position=position;
				
				
			}
		}
	}

    public void setAnimatorState(int i)
    {
        animator.SetInteger("state", i);
    }

    /// <summary>
    /// With m = 1 / 0.7, an input at the player's mid-height (position.y + 0.7) gives x = 0 and
    /// returns 0. Below that the result is 6x. Above it the result is 6 plus x times the height
    /// above the floor times 3.2, so on the floor it is exactly 6. For example, at y = -3.5 with
    /// the input -3.5, x = -1 and the result is -6.
    /// </summary>
    public float getJumpPercent(float c_pos_y) //f = pos.y del cangrejo
    {
        //Cangrejo XAngulo
        float m = 1.0f / (HEIGHT/2.0f);
        float x = m* (c_pos_y - (position.y+HEIGHT/2.0f));

        float fh_pj_to_floor = (position.y - MIN_Y); // altura del player al piso

        if (x <= 0.0f)
        {
            //Player < Cangrejo
            return 6.0f * x;
        }else
        {
            return 6.0f + x*fh_pj_to_floor * 3.2f;
        }
    }

    /// <summary>
    /// Returns sqrt(|dx| / 0.6), signed like dx, where dx is the input x minus the player's x. For
    /// example, dx = -2.4 gives about -2.
    /// </summary>
    public float getHeadPercentRelativeTo(float c_pos_x) //f = pos.x del cangrejo
    {
        bool inverse=false;

        //Cangrexo XAngulo 0.6 ~ 0.7

        //Raiz dos sobre dxangulo
        double raiz= 1.0/System.Math.Sqrt(0.6f);

        double c_x = (c_pos_x - position.x );

        if ( c_x < 0.0d) //Cangrejo izq player
        {
            inverse = true;
            c_x *=-1.0d;
        }

        double ang= raiz*System.Math.Sqrt(c_x);

        if (inverse)
            return (float)(-1.0d * ang);
        else
            return (float)ang;
    }

	public static bool goingRight() //Menu
	{
		return introDirectionRight;
	}

	/// <summary>
	/// True only strictly between x = -4 and 4.
	/// </summary>
	public static bool isVisible() //del centro
	{
		if(position.x <= START_X || position.x >= -START_X)
			return false;
		
		return true;
	}

	public static void readyToStart()
	{
		position=new Vector3(START_X,MIN_Y,0.0f);
		startAnimation=true;
		// A hold cut short by the last round's end is not carried into this one.
		holdTime=0.0f;
	}

	/// <summary>
	/// Ignored once dead. Plays sound 3 and sets jumping with an upward speed of 6, so the LOST
	/// branch applies gravity. Only the "Cangrejo" cause also pushes the player back at -3, while
	/// other causes keep the current horizontal speed.
	/// </summary>
	public static void Die(string s)
	{
		if(!dead)
		{
			SFX.playSFX(3);
			
			if(s=="Cangrejo" )
			{
				speed.x=-3.0f; //por cangrejo "hada atrás¡"
			}
			
			jumping=true;
			speed.y=6.0f; //arriba siempre
			
			animator.SetInteger("state",6);
			
			dead=true;
		}
	}

	public static bool isDead()
	{
		return dead;
	}

	/// <summary>
	/// True within WIDTH (0.8) of the left wall, and the next method does the same for the right
	/// wall.
	/// </summary>
	public static bool isOnLeftCorner()
	{
		if(System.Math.Abs(position.x -MIN_X) < WIDTH)
		{
			return true;
		}
		
		return false;
	}

	public static bool isOnRightCorner()
	{
		if(System.Math.Abs(MAX_X - position.x) < WIDTH)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A living player counts as finished at once. A dead one counts as finished only when the
	/// animator's base layer is in the Dead state.
	/// </summary>
	public static bool hasFinishedMoving()
	{
		if(!dead)
			return true;
		
		if(animator.GetCurrentAnimatorStateInfo(0).nameHash==Animator.StringToHash("Base Layer.Dead"))
		{
			return true;
		}

		return false;
	}
}
