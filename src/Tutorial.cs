/*
 * Shows an animated tutorial panel that loops a hold-and-jump demonstration until the player
 * clicks. Show resets every animation value and raises showingTutorial. Update then moves the
 * container on screen and steps the loop: the hand slides in, a wait follows, the small figure
 * jumps and lands, both return, and the loop restarts. A click sets closedTutorial. The next
 * hasClosed call then returns true once and clears both flags, after which Update parks the
 * container at y = 15.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public GUISkin skin;
	
	static bool showingTutorial;
	static bool goingDown = true;
	static bool closedTutorial;
		
	static float time;
	
	static GameObject container;
	static GameObject hand;
	static GameObject littleMig; //sin q se confunda con mig :D
	
	static GameObject t1;
	static GameObject t2;

	static Vector3 handPos;
	static Vector3 migPos;
	static Vector3 migSpeed;
	static Vector3 containerPos;
	
	static SpriteRenderer srCell;
	
	static Animator animSmall;
	
	static bool jumped;
	static bool goingBack;
	
	static Sprite[] tutorialSprites;
	
	void Start () 
	{
		// Sprites 1 and 2 are swapped on the cell during the demo, so the folder must hold at
		// least three sprites.
		tutorialSprites = Resources.LoadAll<Sprite>("Tutorial");
		container=GameObject.Find("Tutorial");
		
		srCell = (SpriteRenderer) GameObject.Find("Cell").GetComponent (typeof (SpriteRenderer));
		animSmall = (Animator) GameObject.Find("littleMig").GetComponent (typeof (Animator));
		
		hand=GameObject.Find("Hand");
		littleMig=GameObject.Find("littleMig");
		
		t1=GameObject.Find("TextTut1"); 
		t2=GameObject.Find("TextTut2");
		
		containerPos=new Vector3(0.0f, 15.0f, 0.0f);
		handPos=new Vector3(1.5f,1.16f,-2.0f);
		migPos=new Vector3(-1.4f,-1.0f,-2.0f);
		migSpeed=new Vector3(0.0f,0.0f,0.0f);
	}

	public static bool isShowing()
	{
		return showingTutorial;
	}
	
	public static void Show()
	{
		showingTutorial=true;
		closedTutorial=false;
		
		containerPos=new Vector3(0.0f, 15.0f, 0.0f);
		handPos=new Vector3(1.5f,1.16f,-2.0f);
		migPos=new Vector3(-1.4f,-1.0f,-2.0f);
		migSpeed=new Vector3(0.0f,0.0f,0.0f);
		
		time=0.0f;
		
		goingDown=true;
		jumped=false;
		goingBack=false;
		//Estado mig
		if(animSmall.GetInteger("state")==1)
		{
			animSmall.SetInteger("state",2);
		}
	}

	public static bool hasClosed()
	{
		if(closedTutorial)
		{
			showingTutorial=false;
			closedTutorial=false;
			return true;
		}
		return false;
	}

	void Update () {
		// A click only sets the close flag. Animation continues until hasClosed clears
		// showingTutorial.
		if(showingTutorial && Input.GetMouseButtonDown(0))
		{
			closedTutorial=true;
		}
		
		if(showingTutorial)
		{
			containerPos=new Vector3(0.0f, 2.0f, 0.0f);
			container.transform.position=containerPos;
			
			time+=Time.deltaTime;
			
			//Animaciones
			if(goingDown)
			{
				migSpeed=new Vector3(0.0f,0.0f,0.0f);
				
				srCell.sprite=tutorialSprites[1]; //sin ball
				
				// The hand moves left at 2 units per second, from 1.5 to below 0.59, in about 0.46
				// s. Then the figure starts drifting right at 1.3.
				handPos.x-=2.0f *Time.deltaTime;

				t1.transform.position=new Vector3(0.0f,-1.7f,-5.0f);
				t2.transform.position=new Vector3(0.0f,-20.0f,-5.0f);
				
				//Chequear si ya esta abajo
				if(handPos.x < 0.59f)
				{
					goingDown=false;
					migSpeed=new Vector3(1.3f,0.0f,0.0f);
				}
				
			}else if( time <= 1.5f ) //esperar un momento
			{
				handPos.x=0.59f;
				srCell.sprite=tutorialSprites[2]; //con ball =P
				migPos.x+= migSpeed.x*Time.deltaTime;
				
			}else
			{
				//on the way
				if(!goingBack && !jumped)
				{
					// The jump starts at a vertical speed of 2 against a gravity of 4, so the
					// figure is back at y = -1 after about one second.
					migSpeed=new Vector3(1.3f,2.0f,0.0f);
					
					jumped=true;
					
					animSmall.SetInteger("state",1);
					
					t2.transform.position=new Vector3(0.0f,-1.7f,-5.0f);
					t1.transform.position=new Vector3(0.0f,-20.0f,-5.0f);
				}else
				{
					migSpeed.y-=4.0f*Time.deltaTime;
					
					//Chocar suelo
					if(migPos.y <-1.0f)
					{
						animSmall.SetInteger("state",2);
						
						migPos.y=-1.0f;
						goingBack=true;
						
						migSpeed=new Vector3(-1.0f,0.0f,0.0f);
					}
				}
				
				migPos+= migSpeed*Time.deltaTime;
				
				srCell.sprite=tutorialSprites[1]; //sin ball
				
				//Manito...
				if(handPos.x < 1.5f )
				{
					handPos.x+=3.0f * Time.deltaTime;
					
				}else
				{
					handPos.x=1.5f;
					
					//check back to start
					if(goingBack)
					{
						// The loop restarts only when the hand is back at 1.5 and the figure has
						// walked back to x = -1.4 at speed 1.
						if(migPos.x<=-1.4f)
						{
							migPos.x=-1.4f; //reset
							
							time=0.0f;
							goingDown=true;
							jumped=false;
							goingBack=false;
							
						}
					}
				}
			}
			
			littleMig.transform.position=migPos;
			hand.transform.position=handPos;
			
		} else {
			//Escondido
			containerPos=new Vector3(0f,15.0f,0.0f);
			container.transform.position=containerPos;
			time=0.0f;
		}
	}
}
