/*
 * Draws the six-digit score, three medals and the saved bests, choosing what to show each frame
 * from GameMaster's state. In play, after-play and ad states, while addScore is on, the score
 * follows Music.getTemp. Medals follow Music.getLevel, with levels 3, 5 and 7 giving one, two and
 * three. On the title screen after the first intro, it reads maxScore and maxMedals from
 * PlayerPrefs and shows the best score in small digits, with the medals moved to the bottom row.
 * finishedGame stores this run's score and medals wherever they beat the saved values.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	/// <summary>
	/// Index 0 is the ones digit and index 5 the hundred-thousands digit. cifrasSmall uses the same
	/// order.
	/// </summary>
	private static SpriteRenderer[] cifras = new SpriteRenderer[6];
	private static SpriteRenderer[] cifrasSmall = new SpriteRenderer[6];
	private static SpriteRenderer[] medals = new SpriteRenderer[3];
	private static GameObject[] medalsObj = new GameObject[3];
	/// <summary>
	/// The first three entries are the top-row medal spots used in play. The last three are the
	/// bottom-row spots used on the title screen.
	/// </summary>
	private static Vector3[] medalPositions = new Vector3[6];
	/// <summary>
	/// Big medals rest at y 7 and are moved to y 2 while their level is reached.
	/// </summary>
	private static GameObject[] bigMedals = new GameObject[3];
	
	private static Sprite[] scoreSprites;
	private static Sprite[] medalSprites;
	private static SpriteRenderer highText;
	
	private static int theScore = 0;
	/// <summary>
	/// theMedals is the saved best count. currentMedals is this run's count.
	/// </summary>
	private static int theMedals = 0;
	private static int currentMedals = 0;
	
	/// <summary>
	/// While false, the score and medals keep their last values, so the after-play screen shows the
	/// final result.
	/// </summary>
	private static bool addScore = false;
	
	// Use this for initialization
	void Start () {
		highText = GameObject.Find("High").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		highText.sprite = null;
		medalPositions[0] = new Vector3(1.5f, 4.6f, 9);
		medalPositions[1] = new Vector3(2, 4.6f, 9);
		medalPositions[2] = new Vector3(2.5f, 4.6f, 9);
		medalPositions[3] = new Vector3(1.5f, -4.56f, 0);
		medalPositions[4] = new Vector3(2, -4.56f, 0);
		medalPositions[5] = new Vector3(2.5f, -4.56f, 0);
		
		bigMedals[0] = GameObject.Find("bigMedal1");
		bigMedals[1] = GameObject.Find("bigMedal2");
		bigMedals[2] = GameObject.Find("bigMedal3");
		
		medalsObj[0] = GameObject.Find("Medal1");
		medalsObj[1] = GameObject.Find("Medal2");
		medalsObj[2] = GameObject.Find("Medal3");
		medals[0] = GameObject.Find("Medal1").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		medals[1] = GameObject.Find("Medal2").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		medals[2] = GameObject.Find("Medal3").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		medals[0].sprite = null;
		medals[1].sprite = null;
		medals[2].sprite = null;
		
		cifras[0] = GameObject.Find("Num0").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[1] = GameObject.Find("Num1").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[2] = GameObject.Find("Num2").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[3] = GameObject.Find("Num3").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[4] = GameObject.Find("Num4").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[5] = GameObject.Find("Num5").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifras[0].sprite = null;
		cifras[1].sprite = null;
		cifras[2].sprite = null;
		cifras[3].sprite = null;
		cifras[4].sprite = null;
		cifras[5].sprite = null;
		
		cifrasSmall[0] = GameObject.Find("NumSmall0").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[1] = GameObject.Find("NumSmall1").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[2] = GameObject.Find("NumSmall2").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[3] = GameObject.Find("NumSmall3").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[4] = GameObject.Find("NumSmall4").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[5] = GameObject.Find("NumSmall5").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
		cifrasSmall[0].sprite = null;
		cifrasSmall[1].sprite = null;
		cifrasSmall[2].sprite = null;
		cifrasSmall[3].sprite = null;
		cifrasSmall[4].sprite = null;
		cifrasSmall[5].sprite = null;
		
		// As indexed below, scoreSprites 0 to 9 are large digits by value, 10 is the High label,
		// and 12 to 21 are small digits. In medalSprites, 0 to 2 are earned medals and 3 to 5 are
		// empty ones.
		scoreSprites = Resources.LoadAll<Sprite>("Text");
		medalSprites = Resources.LoadAll<Sprite>("Medals");
	}
	
	public static void setAddScore(bool a) {
		addScore = a;
	}
	
	public static int getScore() {
		return theScore;
	}
	
	/// <summary>
	/// Clears only the run's score and medals. addScore is left as it is.
	/// </summary>
	public static void reset() {
		theScore = 0;
		currentMedals = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameMaster.getState() == GameState.GAMESTATE_PLAY || GameMaster.getState() == GameState.GAMESTATE_AFTERPLAY || GameMaster.getState() == GameState.GAMESTATE_AD) {
			if(addScore) {
				theScore = Music.getTemp();
			}
			// The score is left-padded to six characters, so 42 becomes "000042". cifras[0] takes
			// index 5 ("2") and cifras[1] takes index 4 ("4"). A seven-digit score is not padded,
			// and only its first six digits are drawn.
			var strscore = theScore.ToString();
			for(int i = 0,len = 6 - strscore.Length; i < len; i++) {
				strscore = "0" + strscore;
			}
			cifras[0].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(5,1))];
			cifras[1].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(4,1))];
			cifras[2].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(3,1))];
			cifras[3].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(2,1))];
			cifras[4].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(1,1))];
			cifras[5].sprite = scoreSprites[System.Convert.ToInt32(strscore.Substring(0,1))];
			
			if(addScore){
				// Medals are recomputed from scratch each frame, and each tier needs the one
				// before it. For example, level 6 passes the checks for 3 and 5, giving 2, and
				// fails the check for 7.
				currentMedals = 0;
				if(Music.getLevel() >= 3 && currentMedals == 0) {
					currentMedals = 1;
				}
				if(Music.getLevel() >= 5 && currentMedals == 1) {
					currentMedals = 2;
				}
				
				if(Music.getLevel() >= 7 && currentMedals == 2) {
					currentMedals = 3;
				}
			}
			
			// A big medal shows only while the level equals its threshold exactly. At level 4 the
			// first one is hidden again.
			if(Music.getLevel() == 3 && addScore){
				bigMedals[0].transform.position = new Vector3(0, 2, 1);
			}else{
				bigMedals[0].transform.position = new Vector3(0, 7, 1);
			}
			
			if(Music.getLevel() == 5 && addScore){
				bigMedals[1].transform.position = new Vector3(0, 2, 1);
			}else{
				bigMedals[1].transform.position = new Vector3(0, 7, 1);
			}
			
			if(Music.getLevel() == 7 && addScore){
				bigMedals[2].transform.position = new Vector3(0, 2, 1);
			}else{
				bigMedals[2].transform.position = new Vector3(0, 7, 1);
			}
			
		}else{
			
			
			// Outside the play, after-play and ad states, the big medals and score digits are
			// hidden and the run's score and medals are zeroed. A new run therefore starts at zero
			// even without reset.
			bigMedals[0].transform.position = new Vector3(0, 7, 1);
			bigMedals[1].transform.position = new Vector3(0, 7, 1);
			bigMedals[2].transform.position = new Vector3(0, 7, 1);
			
			cifras[0].sprite = null;
			cifras[1].sprite = null;
			cifras[2].sprite = null;
			cifras[3].sprite = null;
			cifras[4].sprite = null;
			cifras[5].sprite = null;
			
			theScore = 0;
			currentMedals = 0;
		}
		
		if(GameMaster.getState() == GameState.GAMESTATE_TITLE && Music.hasFinishedFirstIntro()){
			// With no saved key, theMedals keeps its previous value, which starts at 0.
			if(PlayerPrefs.HasKey("maxMedals")){
				theMedals = PlayerPrefs.GetInt("maxMedals");
			}
			// Slot i shows the earned sprite when the saved count is above i. For example, a saved
			// 2 fills the first two slots and leaves the third empty.
			if(theMedals < 1) {
				//no medals1
				medals[0].sprite  = medalSprites[3];
			}else{
				//medals
				medals[0].sprite  = medalSprites[0];
			}
			if(theMedals < 2) {
				//no medals
				medals[1].sprite  = medalSprites[4];
			}else{
				//medals
				medals[1].sprite  = medalSprites[1];
			}
			if(theMedals < 3) {
				//no medals
				medals[2].sprite  = medalSprites[5];
			}else{
				//medals
				medals[2].sprite  = medalSprites[2];
			}
			
			medalsObj[0].transform.position = medalPositions[3];
			medalsObj[1].transform.position = medalPositions[4];
			medalsObj[2].transform.position = medalPositions[5];
			
			
			var score = 0;
			if(PlayerPrefs.HasKey("maxScore")){
				score = PlayerPrefs.GetInt("maxScore");
			}
			
			var strscore = score.ToString();
			for(int i = 0,len = 6 - strscore.Length; i < len; i++) {
				strscore = "0" + strscore;
			}
			
			highText.sprite = scoreSprites[10];
			
			// Small digits are offset by 12, so a 7 uses sprite 19.
			cifrasSmall[0].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(5,1))];
			cifrasSmall[1].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(4,1))];
			cifrasSmall[2].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(3,1))];
			cifrasSmall[3].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(2,1))];
			cifrasSmall[4].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(1,1))];
			cifrasSmall[5].sprite = scoreSprites[12 + System.Convert.ToInt32(strscore.Substring(0,1))];
		}else{
			// The title screen before the intro ends and the tutorial show no medals. Every other
			// state shows the run's medals in the top row.
			if(GameMaster.getState() == GameState.GAMESTATE_TITLE || GameMaster.getState() == GameState.GAMESTATE_TUTORIAL) {
				medals[0].sprite = null;
				medals[1].sprite = null;
				medals[2].sprite = null;
			}else{
				if(currentMedals < 1) {
					//no medals
					medals[0].sprite  = medalSprites[3];
				}else{
					//medals
					medals[0].sprite  = medalSprites[0];
				}
				if(currentMedals < 2) {
					//no medals
					medals[1].sprite  = medalSprites[4];
				}else{
					//medals
					medals[1].sprite  = medalSprites[1];
				}
				if(currentMedals < 3) {
					//no medals
					medals[2].sprite  = medalSprites[5];
				}else{
					//medals
					medals[2].sprite  = medalSprites[2];
				}
			}
			medalsObj[0].transform.position = medalPositions[0];
			medalsObj[1].transform.position = medalPositions[1];
			medalsObj[2].transform.position = medalPositions[2];
			
			// The High label and small digits are shown only on the title screen after the first
			// intro.
			highText.sprite = null;
			cifrasSmall[0].sprite = null;
			cifrasSmall[1].sprite = null;
			cifrasSmall[2].sprite = null;
			cifrasSmall[3].sprite = null;
			cifrasSmall[4].sprite = null;
			cifrasSmall[5].sprite = null;
		}
		
	}
	
	/// <summary>
	/// Missing keys count as 0, and each value is written only when exceeded. Score and medals are
	/// compared separately, so a run can raise one without the other. This must be called while the
	/// state is still play, after-play or ad, because Update zeroes both run values in any other
	/// state.
	/// </summary>
	public static void finishedGame() {
		var maxScore = 0;
		if(PlayerPrefs.HasKey("maxScore")){
			maxScore = PlayerPrefs.GetInt("maxScore");
		}
		var maxMedals = 0;
		if(PlayerPrefs.HasKey("maxMedals")){
			maxMedals = PlayerPrefs.GetInt("maxMedals");
		}
		
		if(theScore > maxScore) {
			PlayerPrefs.SetInt("maxScore", theScore);
		}
		if(currentMedals > maxMedals){
			PlayerPrefs.SetInt("maxMedals", currentMedals);
		}
	}
}
