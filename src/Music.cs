/*
 * Plays intro and game music on five AudioSources created at Start, and maps the score onto
 * numbered game sections. Each phase chains two clips on the DSP clock. The first plays now, and
 * the looping second is scheduled for the moment the first ends. Other code only sets flags.
 * Update performs the fades in steps of 0.05 volume per frame, and it starts the game music on the
 * frame after playGameMusic. getLevel reads Score.getScore() as seconds against cumulative cut
 * times.
 */
using System;
using UnityEngine;

public class Music : MonoBehaviour
{
    
    
    /// <summary>
    /// The cuts are cumulative boundaries in score seconds. For example, TRANS_AB_CUT = 91.353 +
    /// 4.115 = 95.468, LEVEL_B_CUT = 194.068, TRANS_BC_CUT = 197.911 and LEVEL_C_CUT = 428.026.
    /// </summary>
    private const double TUTORIAL_CUT = 4.36;
    private const double LEVEL_A_CUT = 91.353;		// a + 1
    private const double TRANS_AB_CUT = LEVEL_A_CUT+4.115;   // 3 compas
    private const double LEVEL_B_CUT = TRANS_AB_CUT + 98.600; //Level B + transition AB
    private const double TRANS_BC_CUT = LEVEL_B_CUT+3.843; //Transition BC
    private const double LEVEL_C_LENGTH = 230.115;
	private const double LEVEL_C_CUT = TRANS_BC_CUT+LEVEL_C_LENGTH; //+3Transitions C
    //---------------------------------------------------------

	static bool fadingIntro=false;
	static bool willStartGame=false;
	static bool fadingGame=false;
	static int gameSection=-1; //0:'A', 1:, 2:, 3:, ..., 7:, 8+:'C'

	static double startDSP = 0.0f;
    static double gameStartDSP = 0.0f;

	static AudioClip []music= new AudioClip[5]; //0:'IntroAB', 1:'IntroB', 2:'GameTABC', 3:'GameC', 4:'Tutorial'
	/// <summary>
	/// player[i] plays music[i], and only indices 1, 3 and 4 loop.
	/// </summary>
	static AudioSource[] player = new AudioSource[5];

	// Use this for initialization
	void Start ()
	{
		music[0]=(AudioClip)Resources.Load ("IntroAB.mono");
		music[1]=(AudioClip)Resources.Load ("IntroB.mono");

		music[2]=(AudioClip)Resources.Load ("GameTABC.mono");
		music[3]=(AudioClip)Resources.Load ("GameC.mono");

	    music[4]=(AudioClip)Resources.Load ("Tutorial.mono");

		for(int i=0;i<5;++i)
		{
			GameObject gb=new GameObject("Player");
			gb.transform.parent=gameObject.transform;
			player[i]=(AudioSource)gb.AddComponent("AudioSource");
			player[i].playOnAwake=false;
			player[i].clip = music[i];
			player[i].volume=1.0f; //set volume
		}
		//Loop
		player[1].loop=true;
		player[3].loop=true;
	    player[4].loop = true;
		//stop all
		player[0].Stop();
		player[1].Stop();
		player[2].Stop();
		player[3].Stop();
	    player[4].Stop();
	}

	public static void playIntroMusic()
	{
        gameSection = -1;
		double dspTime=AudioSettings.dspTime;
		// Clip length is in seconds, so IntroB is scheduled to start on the DSP clock exactly when
		// IntroAB ends, independent of frame timing.
		double time=Convert.ToDouble(music[0].length);

        player[0].volume = 1.0f;
        player[1].volume = 1.0f;

		player[0].Play(); //Play cancion A
		player[1].PlayScheduled(dspTime + time); //Sigue con cancion B

		startDSP = dspTime; //tiempo absoluto de inicio
	}

	public static void stopIntroMusic()
	{
		fadingIntro=true;
	}

	/// <summary>
	/// True once more than three seconds of DSP time have passed since the last playIntroMusic.
	/// </summary>
	public static bool hasFinishedFirstIntro()
	{
		if(AudioSettings.dspTime>startDSP + 3.0)
			return true;
		
		return false;
	}

	public static void playGameMusic()
	{
		fadingGame=false;
		willStartGame=true;
	}

	/// <summary>
	/// While gameSection is 0 the score is not read and 0 is returned. Otherwise the score picks
	/// the section. For example, a score of 100 lies between 95.468 and 194.068, giving 4.
	/// </summary>
	public static int getLevel()
	{
		if(gameSection != 0 ) //No cambiar cancion
		{
			double time=Convert.ToDouble(Score.getScore());
			if(time < TUTORIAL_CUT)
			{
				gameSection=1;
				return gameSection;
			}else if(time >= TUTORIAL_CUT && time < LEVEL_A_CUT)
			{
				gameSection=2;
				return gameSection;
			}else if(time >= LEVEL_A_CUT && time < TRANS_AB_CUT)
			{
				gameSection=3;
				return gameSection;
			}else if(time >= TRANS_AB_CUT && time < LEVEL_B_CUT)
			{
				gameSection=4;
				return gameSection;
			}else if(time >= LEVEL_B_CUT && time < TRANS_BC_CUT)
			{
				gameSection=5;
				return gameSection;
			}else if(time >= TRANS_BC_CUT && time < LEVEL_C_CUT)
			{
				gameSection=6;
				return gameSection;
			}else if(time >= LEVEL_C_CUT && time < LEVEL_C_CUT + 4.0 )
				{
					gameSection=7;
					return gameSection;
				}
			else if(time >= LEVEL_C_CUT)
			{   
				// At or beyond LEVEL_C_CUT + 4, each further LEVEL_C_LENGTH adds one. For example,
				// a score of 700 gives d = 271.974, floor(271.974 / 230.115) = 1, so the section
				// is 9.
				double d=time-LEVEL_C_CUT;
				int i= Convert.ToInt32(Math.Floor(d/LEVEL_C_LENGTH));
                gameSection = 8 + i;
				return gameSection;
			}


		}

		return gameSection;
	}

    public static int getTemp()
    {
        // Whole seconds since the game music started, rounded by Convert.ToInt32 to the nearest
        // integer, with .5 going to even.
        return Convert.ToInt32(AudioSettings.dspTime - gameStartDSP);
	}

	public static void stopGameMusic()
	{
		//	True stop
		player[2].Stop();
		player[3].Stop();
	}


	// Update is called once per frame
	void Update ()
	{
		// While the intro fades, willStartGame is not checked, so a pending game start waits until
		// the fade finishes.
		if(fadingIntro) //Only fade out Intro
		{
			if(player[0].volume >0.0f)
				player[0].volume-=0.05f;
			// Only player[1]'s volume decides the stop. Both start at 1.0 and drop by 0.05 per
			// frame, so both stop after about 20 frames.
			if(player[1].volume>0.0f)
				player[1].volume-=0.05f;
			else
			{
				player[0].Stop();
				player[1].Stop();
				fadingIntro=false;
			}
		}else
		{
			if(willStartGame)
			{
				willStartGame=false;
				fadingGame=true;

                gameSection = 1; //empieza TABC

                double dspTime = AudioSettings.dspTime;
                double time = Convert.ToDouble(music[2].length);
				// The game track starts silent and rises by 0.05 per frame, reaching full volume
				// after about 20 frames.
				player[2].volume=0.0f; //set volume
                player[2].Play(); //Play cancion TABC
				player[3].PlayScheduled(dspTime + time); //Sigue con cancion C

				Score.setAddScore(true);

                gameStartDSP = dspTime;
			}

			if(fadingGame)
			{
				if(player[2].volume < 1.0f)
					player[2].volume+=0.05f; //Only adelay game
				else
				{
					fadingGame=false;
				}
			}
		}
	}
}
