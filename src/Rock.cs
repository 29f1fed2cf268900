using UnityEngine;

/// <summary>
/// Moves a rock left along the ground once play has started and Background reports movement, then
/// sends it back to the right at a distance set by the music section. During the title and tutorial
/// it is parked at x = 12. While the score is below 18 it is held at x = 16. After that it moves at
/// 3 units per second until x = -5 and is then placed back at 16, 13, 10 or 7 for sections 2, 4, 6
/// and 8 or more. Crossing x = 3.5 calls Cangrejos.Jump once per pass, and touching the Player
/// during play calls PlayerMovement.Die.
/// </summary>
public class Rock : MonoBehaviour {

	private const float FREQUENCY_LEVEL_1 = 16.0f;
	private const float FREQUENCY_LEVEL_2 = 13.0f;
	private const float FREQUENCY_LEVEL_3 = 10.0f;
	private const float FREQUENCY_LEVEL_4 = 7.0f;

	Vector3 position;
	bool hasToldCangrejo;

	void Update () {
        if (GameMaster.getState() == GameState.GAMESTATE_TITLE
			|| GameMaster.getState() == GameState.GAMESTATE_TUTORIAL)
        {
			transform.position = new Vector3(12.0f,-3.5f,-3.0f); //debajo del suelo (scroll)
		}else
		{
				if ( Background.isMoving() )
				{

                    if (Score.getScore() < 18) //Tutorial, rock es lenta
                    {
                        position = new Vector3(FREQUENCY_LEVEL_1, -3.5f, -3.0f);
                        transform.position = position;
                        hasToldCangrejo = false;

                    }
                    else
                    {
						int l= Music.getLevel();
                        if (position.x > -5.0f)
                        {
							// In sections 3, 5 and 7, a rock at x ≥ 4 waits there until the
							// section changes, while one already past 4 keeps moving.
							if(l==3 || l==5 || l==7) //Acelerada en C
							{
								if(position.x<4.0f) //No acelera semitransición
									position.x += (-3.0f * Time.deltaTime);
									
							}else{
								position.x += (-3.0f * Time.deltaTime);
							}

							if(!hasToldCangrejo && position.x < 3.5f)
							{
								Cangrejos.Jump();
								hasToldCangrejo = true;
							}
                        }
                        else
                        {
							// Other sections leave the rock at or beyond -5 until a listed section
							// arrives. A larger start means a longer gap: 16 to -5 takes 7 s,
							// while 7 to -5 takes 4 s.
							if(l==2)
								position.x=FREQUENCY_LEVEL_1;
							
							if(l==4)
								position.x=FREQUENCY_LEVEL_2;
							
							if(l==6)
								position.x=FREQUENCY_LEVEL_3;
							
							if(l>=8)
								position.x=FREQUENCY_LEVEL_4;

							hasToldCangrejo = false;
                        }
                        transform.position = position;
                    }
                }
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		 if(GameControl.getState() == PlayState.PLAYSTATE_PLAYING)
		 {
			 if (coll.gameObject.tag == "Player")
			{
				PlayerMovement.Die("Rock"); 
			}
		}
	}
}
