/*
 * Runs a grid puzzle board made of a fixed pool of Puzzle pieces whose colors are bit masks:
 * single bits 1, 2 and 4 and their two-bit mixes 3, 5 and 6. Start loads the shared
 * PuzzleParameter and then calls CreatePuzzle and ResetPuzzle, and StartPuzzle's intro coroutine
 * sets isActive. While isActive is set, Update advances difficulty timers, follows a mouse drag
 * that builds a chain of same-colored adjacent pieces, and erases chains of three or more by
 * moving those pieces above their column and recoloring them. Over time, pieces turn white, and a
 * fever quota, combo and score are tracked. The game ends once no piece has two matching neighbors
 * for long enough. The per-column fall lists, dragList and the fever tables inside param are state
 * that the drag, erase and fever methods all share and change in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace draranor{
/// <summary>
/// The board treats itself as a singleton: several methods read the white color constant through
/// MonoSingleton&lt;PuzzleManager&gt;.instance instead of their own colorBit field.
/// </summary>
public class PuzzleManager : MonoSingleton<PuzzleManager>{
	/// <summary>
	/// Gates all per-frame game logic in Update. It is false after ResetPuzzle and during game
	/// over, and GameStartCoroutine sets it to true when the intro finishes.
	/// </summary>
	bool isActive;
	/// <summary>
	/// Fixed pool filled once by CreatePuzzle. Erased pieces are reused by moving them above their
	/// column, never destroyed.
	/// </summary>
	Puzzle[] puzzles;
	/// <summary>
	/// Loaded asset whose FeverTables colors and drop rates are rewritten in place by
	/// ChangeColorBit, ChangeRate and ChangeDropRate, so every rotation builds on the previous one.
	/// </summary>
	PuzzleParameter param;

	//警告音
	float currentBlinkSoundTime;
	/// <summary>
	/// Seconds between repeats of the warning sound while at least one piece blinks.
	/// </summary>
	[SerializeField]
	float blinkSoundInterval;

	/// <summary>
	/// Current chain in drag order, with currentPuzzle as its last entry. DragEnd and Fever also
	/// use it as the list of pieces to erase.
	/// </summary>
	List<Puzzle> dragList = new List<Puzzle>();
	[SerializeField]
	List<Puzzle> hitPuzzles = new List<Puzzle>();
	/// <summary>
	/// Non-null only while a drag is in progress. IsDrag, DragPuzzle and UpdateMutation all test
	/// it.
	/// </summary>
	Puzzle firstPuzzle;
	/// <summary>
	/// Tail of the chain. New pieces must lie within param.width of it to join.
	/// </summary>
	Puzzle currentPuzzle;
	/// <summary>
	/// One list per column of the pieces erased in the current erase. It sets each refilled piece's
	/// FallCount and is cleared after every erase.
	/// </summary>
	List<List<Puzzle>> fallList;
	/// <summary>
	/// One spawn base position per column. FallSet stacks refilled pieces upward from it by
	/// intervalY.
	/// </summary>
	List<Vector3> fallPosList;

	//経過時間
	float gameTime;
	//感染時間
	float currentInfectionTime;
	/// <summary>
	/// Infection time evaluated param.blinkTime seconds ahead of gameTime, using the same white
	/// multiplier.
	/// </summary>
	float futureInfectionTime;

	//ドラッグ中のパーティクル
	[SerializeField]
	ParticleSystem dragEffect;

	//ゲームオーバー
	float gameOverTime;
	/// <summary>
	/// Throttles the costly neighbor scan in CheckGameOver to once every GameOverCheckTime seconds
	/// while moves exist.
	/// </summary>
	float checkGameOverTime;

	//感染時のパラメータ
	float invisibleTime;

	Vector2 prevPos;
	float dragTime;
	/// <summary>
	/// Direction (+1 or -1) of the index that walks the drag particle back and forth along the
	/// chain.
	/// </summary>
	int add = 1;
	int id;
	float nextTime;

	[SerializeField]
	ColorType colorType;
	[SerializeField]
	MixType mixType;

	/// <summary>
	/// Supplies the color constants (WHITE and the named colors) and is set up from colorType in
	/// Start and UpdateColorBit.
	/// </summary>
	PuzzleColorBit colorBit;

	[SerializeField]
	CircleCollider2D gameStartCollider;
	[SerializeField]
	CircleCollider2D gameOverCollider;

	//消し逃し
	float mutationTime;
	/// <summary>
	/// Interval between white mutations, recomputed each frame from mutationCurve and scaled by
	/// WhiteParam.
	/// </summary>
	float currentMutationTime;

	//連続して消し逃し発生
	float nonWhiteTime;

	/// <summary>
	/// Color the player must erase to fill the fever gauge. feverNum counts how many more pieces of
	/// it are still needed.
	/// </summary>
	[SerializeField]
	int feverTarget;
	int feverNum;
	bool isFever;

	//フィーバーの現在レベルとID
	int currentFeverLevel;
	/// <summary>
	/// Index of the next entry within the chosen table at the current fever level.
	/// currentFeverTableID selects which table of that level is in use.
	/// </summary>
	int currentFeverID;
	int currentFeverTableID;

	//消し逃したあとの警告音ながしっぱなしの判定
	bool isDanger;

	//コンボ
	float currentComboTime;
	/// <summary>
	/// Number of consecutive erases, each made within comboTime of the previous one.
	/// UpdateComboTime resets it to zero when the window runs out.
	/// </summary>
	int combo;

	/// <summary>
	/// Drains while dragging and refills otherwise. isLongHold reports when it is empty.
	/// </summary>
	float longHoldGage;

	/// <summary>
	/// The top row keeps only every other column, so the total is numY*numX - numX/2. For example,
	/// numX 5 and numY 6 give 30 - 2 = 28 pieces, with 3 in the top row.
	/// </summary>
	public void CreatePuzzle(){
		int totalNum = param.numY * param.numX - param.numX/2;
		puzzles = new Puzzle[totalNum];
		for(int i = 0; i < totalNum; i++){
			GameObject game = (GameObject)GameObject.Instantiate(param.PuzzlePrefab);
			game.transform.parent = transform;
			puzzles[i] = game.GetComponent<Puzzle>();
		}

		fallList = new List<List<Puzzle>>();
		for(int i = 0; i < param.numX; i++){
			fallList.Add(new List<Puzzle>());
		}

		//落ちる位置を決める
		fallPosList = new List<Vector3>();
		for(int i = 0; i < param.numX; i++){
			Vector3 v = Vector3.zero;
			v.x = i * param.intervalX;
			// The spawn height sits two rows below the top, even columns are raised by half a
			// piece height, and FallSet adds one intervalY per erased piece in that column.
			v.y = (param.numY - 2) * param.intervalY;
			if(i % 2 == 0){
				v.y += param.height * 0.5f;
			}
			fallPosList.Add(v + param.offset);
		}
	}

	/// <summary>
	/// The order matters here. param is reloaded before anything reads it, and the fever level is
	/// set to 0 before a table is picked. ChangeColorBit runs 0 to 2 times because Random.Range's
	/// int upper bound is exclusive. ResetFever then chooses feverTarget before ChangeDropRate,
	/// because ChangeDropRate depends on feverTarget.
	/// </summary>
	public void ResetPuzzle(){
		//60FPS固定
		Application.targetFrameRate = 60;

		UpdateParameter();
		longHoldGage = param.longHoldMax;
		isDanger = false;
		isActive = false;
		mutationTime = 0;
		gameOverTime = 0;
		currentInfectionTime = 0;
		currentMutationTime = 0;
		futureInfectionTime = 0;
		currentFeverID = 0;
		currentFeverLevel = 0;
		currentFeverTableID = UnityEngine.Random.Range(0, param.FeverTables[currentFeverLevel].level.Length);
		for(int i = 0, n = UnityEngine.Random.Range(0,3); i < n; i++){
			ChangeColorBit();
		}
		ResetFever();
		ChangeDropRate();
		gameTime = 0;

		// Piece index is row * numX + column. In the other rows, even columns are shifted down
		// half a height to form the staggered layout.
		for(int i = 0; i < param.numY; i++){
			for(int j = 0; j < param.numX; j++){
				if(i == param.numY - 1){
					// Top-row pieces use doubled x spacing and Position.x = j * 2, so they sit
					// over the even columns. The break after j == numX/2 stops at the last piece
					// the pool holds for that row.
					puzzles[i * param.numX + j].gameObject.transform.position =  new Vector3(j * param.intervalX * 2,i * param.intervalY) + param.offset;
					puzzles[i * param.numX + j].gameObject.transform.position += new Vector3(0,param.height * -0.5f);
					puzzles[i * param.numX + j].Position.x = j * 2;
					if(param.numX/2 == j){
						break;
					}

				}else{
					puzzles[i * param.numX + j].gameObject.transform.position =  new Vector3(j * param.intervalX,i * param.intervalY) + param.offset;
					if(j % 2 == 0){
						puzzles[i * param.numX + j].gameObject.transform.position += new Vector3(0,param.height * -0.5f);
					}
					puzzles[i * param.numX + j].Position.x = j;
				}
			}
		}
		combo = 0;

		StartSetting();
	}

	//管理者テスト用
	public void NightMare(){
		// Sets gameTime to the second-to-last table's levelUpTime. Later UpdateTime calls then
		// raise the level one step per frame while each reached level's levelUpTime is at or below
		// gameTime.
		gameTime = param.FeverTables[param.FeverTables.Length - 2].levelUpTime;
	}

	/// <summary>
	/// Every piece ends up white after the second loop, so the first loop's random colors never
	/// remain. Then a fixed cluster of indices, which needs a pool of at least 28 pieces, is set to
	/// the fever target color.
	/// </summary>
	public void StartSetting(){
		foreach(Puzzle puzzle in puzzles){
			RandomColor(puzzle);
			puzzle.InfectionReset();
			puzzle.IsBlink = false;
			puzzle.FallReset();
			puzzle.gameObject.renderer.enabled = false;
			puzzle.inFrameRenderer.enabled = true;
			puzzle.outFrameRenderer.enabled = false;
			puzzle.effectInfect.gameObject.SetActive(false);
		}

		foreach(Puzzle puzzle in puzzles){
			puzzle.PuzzleColor = colorBit.WHITE;
		}

		// The six outer pieces keep the target color value but show a different sprite: 3 shows 1,
		// 5 shows 4 and 6 shows 2. Any other target leaves pastel at 0, and GetSprite(0) returns
		// whatever colorBit maps to 0, or WhiteSprite.
		int target = FerverTarget;
		int pastel = 0;
        {
            if(target == 3){
                pastel = 1;
            }
            if(target == 5){
                pastel = 4;
            }
            if(target == 6){
                pastel = 2;
            }
        }

		puzzles[22].gameObject.renderer.enabled = true;
		puzzles[22].PuzzleColor = target;
		puzzles[22].spRenderer.sprite = GetSprite(target);
		puzzles[16].gameObject.renderer.enabled = true;
		puzzles[16].PuzzleColor = target;
		puzzles[16].spRenderer.sprite = GetSprite(pastel);
		puzzles[17].gameObject.renderer.enabled = true;
		puzzles[17].PuzzleColor = target;
		puzzles[17].spRenderer.sprite = GetSprite(pastel);
		puzzles[18].gameObject.renderer.enabled = true;
		puzzles[18].PuzzleColor = target;
		puzzles[18].spRenderer.sprite = GetSprite(pastel);
		puzzles[21].gameObject.renderer.enabled = true;
		puzzles[21].PuzzleColor = target;
		puzzles[21].spRenderer.sprite = GetSprite(pastel);
		puzzles[23].gameObject.renderer.enabled = true;
		puzzles[23].PuzzleColor = target;
		puzzles[23].spRenderer.sprite = GetSprite(pastel);
		puzzles[27].gameObject.renderer.enabled = true;
		puzzles[27].PuzzleColor = target;
		puzzles[27].spRenderer.sprite = GetSprite(pastel);
	}

	/// <summary>
	/// The board stays inactive until GameStartCoroutine finishes, and the random generator is
	/// reseeded from the system tick count.
	/// </summary>
	public void StartPuzzle(){
		StartCoroutine(GameStartCoroutine());

		// Reseeding here means each start produces a different random sequence from the one seeded
		// in Start.
		UnityEngine.Random.seed = Environment.TickCount;
	}


	public void UpdateColorBit(){
		colorBit.SetupType(colorType);
	}

	public bool IsActive{
		get{ return isActive; }
	}

	public PuzzleParameter Param{ get{ return param; } }

	public int GetDragNum(){
		return dragList.Count;
	}

	/// <summary>
	/// Read together with InfectionTime. It gives the infection interval param.blinkTime seconds
	/// ahead under the current white ratio.
	/// </summary>
	public float FutureInfectionTime{ get{ return futureInfectionTime; } }

	void Start(){
		UnityEngine.Random.seed = Environment.TickCount;

		colorBit.SetupType(colorType);
		UpdateParameter();
		CreatePuzzle();
		ResetPuzzle();
	}

	/// <summary>
	/// A cancelled touch is handled even while inactive. Clearing dragList first leaves DragEnd
	/// with fewer than three pieces, so it resets the drag without erasing anything.
	/// </summary>
	void Update(){
		for(int i = 0;i < Input.touchCount ;i++){
			if(Input.touches[i].phase == TouchPhase.Canceled){
				dragList.Clear();
				DragEnd();
				break;
			}
		}

		if(!isActive){
			return;
		}

		// UpdateTime runs first so that infection and mutation intervals are current before drag,
		// mutation and game-over checks read them.
		UpdateTime();

		UpdateLongHold();

		DragPuzzle();

		UpdateMutation();

		CheckGameOver();

		InfectionSound();
		
		CheckDanger();

		UpdateComboTime();
	}

	/// <summary>
	/// Time is added only once per frame, because the method returns at the first blinking piece.
	/// When nothing blinks the timer is zeroed, so the next warning waits a full
	/// blinkSoundInterval.
	/// </summary>
	void InfectionSound(){
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.IsBlink){
				currentBlinkSoundTime += Time.deltaTime;
				if(currentBlinkSoundTime >= blinkSoundInterval){
					currentBlinkSoundTime = 0;
					Sound.SE.PlayByOrder(SoundData.SE.fx_bad_w_b_01);
				}
				return;
			}
		}
		currentBlinkSoundTime = 0;
	}

	/// <summary>
	/// p1にとってp2が隣かどうかのチェック
	/// </summary>
	/// <returns><c>true</c>, if near was checked, <c>false</c> otherwise.</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	bool CheckNear(Puzzle p1,Puzzle p2){
		// Compares center distance strictly below param.width. Drag and WhiteDelete use <= width
		// instead.
		if(((p1.transform.position - p2.transform.position).magnitude) < param.width){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Appends to the caller's list without clearing it, and skips white pieces and the target
	/// itself.
	/// </summary>
	void GetNearPanel(Puzzle target,List<Puzzle> list){
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.PuzzleColor == colorBit.WHITE){
				continue;
			}
			if(puzzle.Equals(target)){
				continue;
			}
			if(!CheckNear(target,puzzle)){
				continue;
			}
			list.Add(puzzle);
		}
	}
	/// <summary>
	/// 単色絡みでゲームオーバーかどうか
	/// </summary>
	/// <returns><c>true</c>, if equal color was checked, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	/// <param name="list">List.</param>
	bool CheckEqualColor(Puzzle target,List<Puzzle> list){
		// Two matching neighbors mean the target can sit in the middle of a three-piece chain. For
		// example, a 2 with neighbors 2, 2 and 4 returns true.
		int count = 0;
		foreach(Puzzle puzzle in list){
			if(target.PuzzleColor == puzzle.PuzzleColor){
				count++;
			}
		}
		if(count >= 2){
			return true;
		}
		return false;
	}
	/// <summary>
	/// 混色と汚染でゲームオーバーか（カラーを置き換えて処理している多分綺麗じゃない＆処理が重複してる気がする）
	/// </summary>
	/// <returns><c>true</c>, if infect color was checked, <c>false</c> otherwise.</returns>
	/// <param name="target">Target.</param>
	/// <param name="list">List.</param>
	bool CheckInfectColor(Puzzle target,List<Puzzle> list){
		//赤緑青だけ混色して色があるかどうか
		if((target.PuzzleColor == 1 ||
			target.PuzzleColor == 2 ||
			target.PuzzleColor == 4)){
			// A single-bit target looks for two-bit colors that contain its bit. For target 1,
			// CheckTargetColor(3) counts neighbors colored 1, 2 or 3, and CheckTargetColor(5)
			// counts neighbors colored 1, 4 or 5.
			if(target.PuzzleColor == 1){
				if(CheckTargetColor(3,list) || CheckTargetColor(5,list)){
					return true;
				}
			}else if(target.PuzzleColor == 2){
				if(CheckTargetColor(3,list) || CheckTargetColor(6,list)){
					return true;
				}
			}else if(target.PuzzleColor == 4){
				if(CheckTargetColor(5,list) || CheckTargetColor(6,list)){
					return true;
				}
			}
		}else{//そうでないならまんまそのカラーだけ+2個あるかどうか
			if(CheckTargetColor(target.PuzzleColor,list)){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// 指定された色と+2個あるかどうか（赤緑青の混色もやっている）
	/// </summary>
	/// <returns><c>true</c>, if target color was checked, <c>false</c> otherwise.</returns>
	/// <param name="targetColor">Target color.</param>
	/// <param name="list">List.</param>
	bool CheckTargetColor(int targetColor,List<Puzzle> list){
		// Single-bit colors count exact matches only. A two-bit color also counts neighbors of
		// either component bit, so two neighbors colored 1 and 2 satisfy target 3.
		int count = 0;

		//指定色が赤緑青だったらただ数えてるだけ
		if(targetColor == 1 || targetColor == 2 || targetColor == 4){
			foreach(Puzzle puzzle in list){
				if(puzzle.PuzzleColor == targetColor){
					count++;
				}
			}
		}else if(targetColor == 3){//指定色が黄色だったら赤緑と比較して数えてる
			int mixColor1 = 1;
			int mixColor2 = 2;
			foreach(Puzzle puzzle in list){
				if(puzzle.PuzzleColor == mixColor1 || puzzle.PuzzleColor == mixColor2 || puzzle.PuzzleColor == targetColor){
					count++;
				}
			}
		}else if(targetColor == 5){//指定色がマゼンダだったら赤青と比較して数えてる
			int mixColor1 = 1;
			int mixColor2 = 4;
			foreach(Puzzle puzzle in list){
				if(puzzle.PuzzleColor == mixColor1 || puzzle.PuzzleColor == mixColor2 || puzzle.PuzzleColor == targetColor){
					count++;
				}
			}
		}else if(targetColor == 6){//指定色がシアンだったら緑青と比較して数えてる
			int mixColor1 = 2;
			int mixColor2 = 4;
			foreach(Puzzle puzzle in list){
				if(puzzle.PuzzleColor == mixColor1 || puzzle.PuzzleColor == mixColor2 || puzzle.PuzzleColor == targetColor){
					count++;
				}
			}
		}
		
		if(count >= 2){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Once the throttle has expired, checkGameOverTime is not reset while no move exists, so the
	/// scan repeats every frame and gameOverTime measures real seconds without a move. Finding any
	/// move resets both timers.
	/// </summary>
	void CheckGameOver(){
		checkGameOverTime += Time.deltaTime;

		if(checkGameOverTime < param.GameOverCheckTime){
			return;
		}

		List<Puzzle> list = new List<Puzzle>();

		//各ぱずるによる消去チェック
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				continue;
			}
			
			list.Clear();

			GetNearPanel(puzzle,list);
			//単色
			if(CheckEqualColor(puzzle,list)){
				gameOverTime = 0;
				checkGameOverTime = 0;
				return;
			}
			//混色&汚染
			if(CheckInfectColor(puzzle,list)){
				gameOverTime = 0;
				checkGameOverTime = 0;
				return;
			}
		}

		//よしんばない場合はゲームオーバー

		gameOverTime += Time.deltaTime;

		if(gameOverTime < param.gameOverInterval){
			return;
		}

		// Ends play by notifying GameManager, clearing isActive so Update stops running game
		// logic, and starting the expanding game-over collider.
		MonoSingleton<GameManager>.instance.GameOverReady();

		isActive = false;

		//ゲームオーバーエフェクト
		StartCoroutine(GameOverCoroutine());

		//フレームエフェクト消す
		foreach(Puzzle puzzle in puzzles){
			puzzle.effectInfect.gameObject.SetActive(false);
		}
	}

	public float InvisibleTime{ get{ return invisibleTime; } }
	
	/// <summary>
	/// per is elapsed time as a fraction of maxDifficultyTime, fed into the parameter curves. Each
	/// interval is then scaled by WhiteParam: with 14 of 28 pieces white and whiteNumInfectionRate
	/// 1, the intervals grow by 1.5 times.
	/// </summary>
	void UpdateTime(){
		gameTime += Time.deltaTime;

		float per = gameTime / param.maxDifficultyTime;

		//白模様による計算
		float whiteParam = WhiteParam(); 
		
		currentInfectionTime = param.infectionCurve.Evaluate(per) * param.maxInfectionTime;
		currentInfectionTime *= whiteParam;

		currentMutationTime = param.mutationCurve.Evaluate(per) * param.maxMutationTime;
		currentMutationTime *= whiteParam;

		//フレームエフェクト
		invisibleTime = param.invisibleTimeCurve.Evaluate(per);

		futureInfectionTime = param.infectionCurve.Evaluate((gameTime + param.blinkTime) / param.maxDifficultyTime) * param.maxInfectionTime;
		futureInfectionTime *= whiteParam;
		
		// The last fever table is terminal. Before that, the level rises once gameTime reaches the
		// current level's levelUpTime.
		if(currentFeverLevel == param.FeverTables.Length - 1){
			return;
		}
		if(param.FeverTables[currentFeverLevel].levelUpTime > gameTime){
			return;
		}

		currentFeverLevel++;
		
		//レベル最大で止める
		if(currentFeverLevel >= param.FeverTables.Length - 1){
			currentFeverLevel = param.FeverTables.Length - 1;
		}else{
            MonoSingleton<LevelUpEffectManager>.instance.StartLevelUpEffect();
        }
		currentFeverTableID = UnityEngine.Random.Range(0, param.FeverTables[currentFeverLevel].level.Length);
		currentFeverID = 0;

		ChangeColorBit();
		ChangeDropRate();
	}
	
	/// <summary>
	/// Rotates each 3-bit color of the current level's tables left by one, with wraparound: 1→2→4→1
	/// and 3→6→5→3. Colors stay consistent with each other, and three calls restore the original
	/// colors.
	/// </summary>
	void ChangeColorBit(){
		for(int i = 0;i < param.FeverTables[currentFeverLevel].level.Length;i++){
			for(int j = 0;j < param.FeverTables[currentFeverLevel].level[i].table.Length;j++){
				bool isWhiteBit = false;
				// Bit 4 would be lost by the shift and modulo 8, so it is saved first and carried
				// back in as bit 1.
				if((param.FeverTables[currentFeverLevel].level[i].table[j].color & 4) == 4){
					isWhiteBit = true;
				}
				param.FeverTables[currentFeverLevel].level[i].table[j].color  = param.FeverTables[currentFeverLevel].level[i].table[j].color << 1;
				param.FeverTables[currentFeverLevel].level[i].table[j].color  %= 8;
				if(isWhiteBit){
					param.FeverTables[currentFeverLevel].level[i].table[j].color ++;
				}
			}
		}
	}

	/// <summary>
	/// Applies the same rotation as ChangeColorBit to the drop-rate indices: old[1] moves to 2,
	/// old[2] to 4, old[4] to 1, and likewise 3→6→5→3. Indices 0 and 7 are left untouched, and
	/// three calls return to the start.
	/// </summary>
	void ChangeRate(){
		int[] primaryRates = new int[8];
		for(int i = 0;i < 8;i ++){
			primaryRates[i] = param.FeverTables[currentFeverLevel].dropRate[i];
		}

        param.FeverTables[currentFeverLevel].dropRate[1] = primaryRates[4];
        param.FeverTables[currentFeverLevel].dropRate[2] = primaryRates[1];
        param.FeverTables[currentFeverLevel].dropRate[4] = primaryRates[2];
        param.FeverTables[currentFeverLevel].dropRate[3] = primaryRates[5];
        param.FeverTables[currentFeverLevel].dropRate[5] = primaryRates[6];
        param.FeverTables[currentFeverLevel].dropRate[6] = primaryRates[3];
	}

	bool CheckPrimary(){
		if(FerverTarget == 1 || FerverTarget == 2 || FerverTarget == 4){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 when all three single-bit rates are equal. Otherwise it returns the color with the
	/// highest rate, and a two-way tie goes to the earlier color in the order 1, 2, 4.
	/// </summary>
	int CheckPrimaryHighRate(){
		int[] values = new int[3];
		values[0] = param.FeverTables[currentFeverLevel].dropRate[1];
		values[1] = param.FeverTables[currentFeverLevel].dropRate[2];
		values[2] = param.FeverTables[currentFeverLevel].dropRate[4];
		if(values[0] == values[1] && values[1] == values[2]){
			return 0;
		}

		if(values[0] >= values[1] && values[0] >= values[2]){
			return 1;
		}
		if(values[1] >= values[0] && values[1] >= values[2]){
			return 2;
		}
		if(values[2] >= values[0] && values[2] >= values[1]){
			return 4;
		}
		return 0;
	}

	/// <summary>
	/// Each two-bit color scores its own rate plus both component rates. For example, color 3
	/// scores rate[1] + rate[2] + rate[3]. Ties are broken the same way as in CheckPrimaryHighRate.
	/// </summary>
	int CheckPastelHighRate(){
		int[] pastelRate = new int[3];
		pastelRate[0] = param.FeverTables[currentFeverLevel].dropRate[1] + 
			param.FeverTables[currentFeverLevel].dropRate[2] + 
				param.FeverTables[currentFeverLevel].dropRate[3];
		pastelRate[1] = param.FeverTables[currentFeverLevel].dropRate[1] + 
			param.FeverTables[currentFeverLevel].dropRate[4] + 
				param.FeverTables[currentFeverLevel].dropRate[5];
		pastelRate[2] = param.FeverTables[currentFeverLevel].dropRate[2] + 
			param.FeverTables[currentFeverLevel].dropRate[4] + 
				param.FeverTables[currentFeverLevel].dropRate[6];
		if(pastelRate[0] == pastelRate[1] && pastelRate[1] == pastelRate[2]){
			return 0;
		}

		if(pastelRate[0] >= pastelRate[1] && pastelRate[0] >= pastelRate[2]){
			return 3;
		}
		if(pastelRate[1] >= pastelRate[0] && pastelRate[1] >= pastelRate[2]){
			return 5;
		}
		if(pastelRate[2] >= pastelRate[0] && pastelRate[2] >= pastelRate[1]){
			return 6;
		}
		return 0;
	}

	/// <summary>
	/// Level index 6 restricts drops to the target and its two component colors, each with weight
	/// 1. For targets other than 3, 5 or 6, the rates stay zeroed and fall through to the rotation
	/// logic below.
	/// </summary>
	void ChangeDropRate(){
		if(currentFeverLevel == 6){
			for(int i = 0;i < param.FeverTables[currentFeverLevel].dropRate.Length;i ++){
				param.FeverTables[currentFeverLevel].dropRate[i] = 0;
			}
			switch(feverTarget){
			case 3:{
				param.FeverTables[currentFeverLevel].dropRate[1] = 1;
				param.FeverTables[currentFeverLevel].dropRate[2] = 1;
				param.FeverTables[currentFeverLevel].dropRate[3] = 1;
				return;
			}
			case 5:{
				param.FeverTables[currentFeverLevel].dropRate[1] = 1;
				param.FeverTables[currentFeverLevel].dropRate[4] = 1;
				param.FeverTables[currentFeverLevel].dropRate[5] = 1;
				return;
			}
			case 6:{
				param.FeverTables[currentFeverLevel].dropRate[2] = 1;
				param.FeverTables[currentFeverLevel].dropRate[4] = 1;
				param.FeverTables[currentFeverLevel].dropRate[6] = 1;
				return;
			}
			}
		}

		if(feverTarget == 7){
			ChangeRate();
			return;
		}


		// Rotates the rates until the fever target has the highest weighting. The primary branch
		// rotates once before its loop, so the arrangements one and two steps away are both tried.
		// After a three-way tie, a random 0 to 2 rotations are applied instead.
		if(CheckPrimary()){
			int result = CheckPrimaryHighRate();
			if(result == 0){
				for(int i = 0, n = UnityEngine.Random.Range(0,3); i < n; i++){
					ChangeRate();
				}
				return;
			}

			if(result == feverTarget){
				return;
			}

			ChangeRate();
			for(int i = 0;i < 3;i ++){
				ChangeRate();
				if(feverTarget == CheckPrimaryHighRate()){
					return;
				}
			}

		}else{
			int result = CheckPastelHighRate();
			if(result == 0){
				for(int i = 0, n = UnityEngine.Random.Range(0,3); i < n; i++){
					ChangeRate();
				}
				return;
			}

			if(result == feverTarget){
				return;
			}

			for(int i = 0;i < 3;i ++){
				ChangeRate();
				if(feverTarget == CheckPastelHighRate()){
					return;
				}
			}
		}
	}

	/// <summary>
	/// Returns 1 plus the white fraction of the board times whiteNumInfectionRate. It is always at
	/// least 1 and grows as more pieces turn white.
	/// </summary>
	float WhiteParam(){
		float totalNum = puzzles.Length;
		float currentNum = 0;
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				currentNum++;
			}
		}
		return 1f + (currentNum / totalNum) * param.whiteNumInfectionRate;
	}

	void UpdateParameter(){
		param = Resources.Load("draranor/Parameters/PuzzleParameter") as PuzzleParameter;
		// Scaling Color.white by 1.5 gives channel values above 1, so the drag material is
		// brighter than plain white.
		param.dragMaterial.color = Color.white * 1.5f;
	}
	
	public float InfectionTime{ get{ return currentInfectionTime; } }

	void ScoreAdd(){
		//白ブロックの数取る
		int whiteNum = 0;
		foreach(Puzzle p in dragList){
			if(p.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				whiteNum++;
			}
		}
		// White pieces pulled in by WhiteDelete count toward the base score but not toward the
		// chain bonus. For example, five erased pieces with one white give 1 + (4 - 3) * chainAdd.
		float chainBonus = 1 + ((dragList.Count - whiteNum - 3) * param.chainAdd);
		if(chainBonus >= param.chainMax){
			chainBonus = param.chainMax;
		}
		
		// AddCombo has already run for this erase, so the first erase in a combo window has combo
		// 1 and a bonus of exactly 1.
		float comboBonus = 1f + ((combo - 1) * param.comboAdd);
		if(comboBonus >= param.comboMax){
			comboBonus = param.comboMax;
		}
		
		//ベースは消した数×クソでかい定数→連鎖加算→コンボ加算
		int score = (int)((dragList.Count * param.puzzleScore) * chainBonus * comboBonus);
		if(combo > 1){
			MonoSingleton<ComboEffectManager>.instance.Create_Combo(currentPuzzle.transform.position, combo, Vector3.one * 1.5f);
			Sound.SE.PlayByOrder(SoundData.SE.fx_good_combo_w_a_01);

			// Every tenth combo adds comboBonus * combo, capped at comboBonusLimit. From 100
			// combos up, the bonus popup is drawn at a larger scale.
			if(combo % 10 == 0){
				int comboBonusScore = param.comboBonus * combo;
				if(comboBonusScore >= param.comboBonusLimit){
					comboBonusScore = param.comboBonusLimit;
				}
				score += comboBonusScore;

				if(combo >= 100){
					MonoSingleton<ComboEffectManager>.instance.Create_ComboBonus(param.ComboBonusPos, combo, comboBonusScore, Vector3.one * 1.25f);
				}else{
					MonoSingleton<ComboEffectManager>.instance.Create_ComboBonus(param.ComboBonusPos, combo, comboBonusScore);
				}
			}
		}

		//下一桁消去
		score /= 10;
		score *= 10;

		MonoSingleton<ScoreManager>.instance.AddScore(score);
		MonoSingleton<ComboEffectManager>.instance.Create_Score(currentPuzzle.transform.position, score, Vector3.one * 1.25f);

		// An all-delete bonus applies when the erase list holds the entire board, counting the
		// white pieces added to it.
		if(dragList.Count == puzzles.Length){
			MonoSingleton<ScoreManager>.instance.AddScore(param.allDeleteBonus);
            Color color;
            if(firstPuzzle){
                color = GetColor(firstPuzzle.PuzzleColor);
            }else{
                color = GetColor(feverTarget);
            }
            MonoSingleton<AllDeleteEffectManager>.instance.StartEffect(color);
			MonoSingleton<ComboEffectManager>.instance.Create_AllEreseBonus(Vector3.zero, param.allDeleteBonus, Vector3.one * 1.5f, firstPuzzle.PuzzleColor);
		}
	}

	/// <summary>
	/// Resets any drag in progress without erasing, the same way Update handles a cancelled touch.
	/// </summary>
	public void InitDrag(){
		dragList.Clear();
		DragEnd();
	}

    /// <summary>
    /// Always returns null. Its result is the refilled hitPuzzles field. Casting a line from the
    /// chain tail to the pointer picks up pieces crossed between frames during a fast drag.
    /// </summary>
    List<Puzzle> GetCurrentHitPuzzleAll(){
        hitPuzzles.Clear();
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D[] hit = Physics2D.LinecastAll(currentPuzzle.transform.position,v);
        if(hit == null){
            return null;
        }
        for(int i = 0; i < hit.Length; i++){
            Puzzle puzzle = (hit[i].collider.gameObject).GetComponent<Puzzle>();
            if(puzzle != null){
                hitPuzzles.Add(puzzle);
            }
        }
        return null;
    }
    
    /// <summary>
    /// A zero-direction RaycastAll tests only the point under the mouse. The method returns the
    /// first hit that carries a Puzzle, or null.
    /// </summary>
    Puzzle GetCurrentHitPuzzle(){
        Vector2 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D[] hit = Physics2D.RaycastAll(v,Vector2.zero);
        for(int i = 0; i < hit.Length; i++){
            if(!hit[i]){
                continue;
            }
            if(hit[i].collider == null){
                continue;
            }
            if(hit[i].collider.gameObject == null){
                continue;
            }
            if(hit[i].collider.gameObject.GetComponent<Puzzle>() == null){
                continue;
            }

            return (hit[i].collider.gameObject).GetComponent<Puzzle>();
        }
        
        return null;
    }

	void RandomColor(Puzzle puzzle){
		// Picks one of the six non-white colors with equal chance, because Random.Range(0, 6)
		// yields 0 to 5.
		int colorNum = UnityEngine.Random.Range(0, 6);

		if(colorNum == 0){
			puzzle.PuzzleColor = 1;
		}else if(colorNum == 1){
			puzzle.PuzzleColor = 2;
		}else if(colorNum == 2){
			puzzle.PuzzleColor = 4;
		}else if(colorNum == 3){
			puzzle.PuzzleColor = 3;
		}else if(colorNum == 4){
			puzzle.PuzzleColor = 5;
		}else{
			puzzle.PuzzleColor = 6;
		}
	}
	
	/// <summary>
	/// Weighted pick in which dropRate[i] is the weight of color value i. For rates 2 at index 1
	/// and 1 at index 3, rateSum is 3: randNum 0 or 1 gives color 1, and 2 gives color 3.
	/// </summary>
	void DropColor(Puzzle puzzle){
		if(CheckPrimary() && HelpDrop(puzzle)){
			return;
		}
		int rateSum = 0;
		for(int i = 0; i < 8; i ++){
			if(param.FeverTables[currentFeverLevel].dropRate[i] != 0){
				rateSum += param.FeverTables[currentFeverLevel].dropRate[i];
			}
		}

		int randNum = UnityEngine.Random.Range(0,rateSum);

		int current = 0;

		for(int i = 1; i < 8; i ++){
			if(param.FeverTables[currentFeverLevel].dropRate[i] == 0){
				continue;
			}

			current += param.FeverTables[currentFeverLevel].dropRate[i];
			if(randNum < current){
				puzzle.PuzzleColor = i;
				return;
			}
		}
	}

	//白ブロックの数が多いとき最後のアシストで出現しやすくなる
	bool HelpDrop(Puzzle target){
		float totalNum = puzzles.Length;
		float currentNum = 0;
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				currentNum++;
			}
		}

		float per = currentNum / totalNum;
		float rand = UnityEngine.Random.Range(0f,1f);
		if(per > 0.9f){
			if(rand < 0.4f){
				target.PuzzleColor = feverTarget;
				return true;
			}
		}else if(per > 0.8f){
			if(rand < 0.3f){
				target.PuzzleColor = feverTarget;
				return true;
			}
		}else if(per > 0.7f){
			if(rand < 0.2f){
				target.PuzzleColor = feverTarget;
				return true;
			}
		}else if(per > 0.6f){
			if(rand < 0.1f){
				target.PuzzleColor = feverTarget;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// White pieces within width of any chained piece join the erase, and those within twice width
	/// have their infection reset. They are collected in newList and appended afterwards, because
	/// adding to dragList inside its own foreach would throw.
	/// </summary>
	bool WhiteDelete(){
		bool isDelete = false;
		List<Puzzle> newList = new List<Puzzle>();
		foreach(Puzzle puzzle in dragList){
			foreach(Puzzle nearPuzzle in puzzles){
				if(nearPuzzle.PuzzleColor != MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
					continue;
				}
				if(nearPuzzle.Equals(puzzle)){
					continue;
				}
				if(CheckList(newList,nearPuzzle)){
					continue;
				}

				float distance = (nearPuzzle.transform.position - puzzle.transform.position).magnitude;
				if(distance <= param.width){
					isDelete = true;
					newList.Add(nearPuzzle);
				}
				//白感染のリセット
				if(distance <= param.width * 2){
					nearPuzzle.InfectionReset();
				}
			}
		}

		foreach(Puzzle puzzle in newList){
			dragList.Add(puzzle);
		}
		return isDelete;
	}

	/// <summary>
	/// Holding the button with no active drag starts one, releasing ends it, and otherwise an
	/// active drag continues. A press that starts on nothing simply retries on the next frame.
	/// </summary>
	void DragPuzzle(){
		if(Input.GetMouseButton(0) && firstPuzzle == null){
			DragStart();
		}else if(Input.GetMouseButtonUp(0)){
			DragEnd();
		}else if(firstPuzzle != null){
			Drag();
		}
	}

	/// <summary>
	/// White pieces cannot start a chain. dragTime is still 0 here, so UpdateState keeps every
	/// piece in DEFAULT.
	/// </summary>
	void DragStart(){
		firstPuzzle = GetCurrentHitPuzzle();

		if(firstPuzzle == null){
			return;
		}
		if(firstPuzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
			firstPuzzle = null;
			return;
		}
		firstPuzzle.StartScale();
		dragList.Add(firstPuzzle);
		currentPuzzle = firstPuzzle;

		UpdateState();

		dragEffect.enableEmission = false;
		dragEffect.gameObject.transform.position = firstPuzzle.transform.position;

        Sound.SE.PlayByOrder(SoundData.SE.foley_prop_program_w_a_01);
	}

	void DragEnd(){
		dragTime = 0;
		dragEffect.enableEmission = false;

		MonoSingleton<ComboEffectManager>.instance.HideChainEffect();

		// A single-piece drag counts as a tap. Releasing off the start piece cancels it, while
		// releasing on it spreads that piece's color to its neighbors through Infection and then
		// resets because the chain is shorter than three.
		if(firstPuzzle == currentPuzzle){
			if(GetCurrentHitPuzzle() == null || GetCurrentHitPuzzle() != firstPuzzle){
				firstPuzzle = null;
				currentPuzzle = null;
				dragList.Clear();
				UpdateState();
				GuideOff();
				return;
			}
			if(firstPuzzle != null){
				Infection(firstPuzzle);
			}
		}

		if(dragList.Count < 3){
			firstPuzzle = null;
			currentPuzzle = null;
			dragList.Clear();
			UpdateState();
			return;
		}

		if(WhiteDelete()){
			Sound.SE.PlayByOrder(SoundData.SE.fx_shining_w_h_01);
		}else{
			Sound.SE.PlayByOrder(SoundData.SE.fx_shining_w_i_01);
		}

		// AddCombo runs before ScoreAdd so the score uses this erase's combo count. UpdateFever
		// reads dragList before it is cleared.
		AddCombo();
		UpdateFever();
		ScoreAdd();

		// FallSet raises the FallCount of every piece above an erased one in its column. Erased
		// pieces end up above everything else, so their inflated counts are then overwritten with
		// the number of pieces refilled in their column.
		foreach(Puzzle puzzle in puzzles){
			puzzle.FallSkip();
		}

		foreach(Puzzle puzzle in dragList){
			FallSet(puzzle);
		}

		for(int i = 0; i < param.numX; i++){
			foreach(Puzzle fallPuzzle in fallList[i]){
				fallPuzzle.FallCount = fallList[i].Count;
			}
		}

		foreach(Puzzle fallPuzzle in puzzles){
			fallPuzzle.FallStart();
		}

		dragList.Clear();
		firstPuzzle = null;
		currentPuzzle = null;
		UpdateState();

		for(int i = 0; i < param.numX; i++){
			fallList[i].Clear();
		}
		dragList.Clear();
		
		//ヘルプやめけた表示消さにゃ

		GuideOff();

		
	}

    /// <summary>
    /// Runs the same fall and refill sequence as DragEnd for the pieces Fever queued in dragList,
    /// without scoring or changing combo.
    /// </summary>
    public void FeverErase(){
        foreach(Puzzle puzzle in puzzles){
            puzzle.FallSkip();
        }
        
        foreach(Puzzle puzzle in dragList){
            FallSet(puzzle);
        }

		for(int i = 0; i < param.numX; i++){
			foreach(Puzzle fallPuzzle in fallList[i]){
				fallPuzzle.FallCount = fallList[i].Count;
			}
		}
        
        foreach(Puzzle fallPuzzle in puzzles){
            fallPuzzle.FallStart();
        }
        
        dragList.Clear();
        UpdateState();
        
        for(int i = 0; i < param.numX; i++){
            fallList[i].Clear();
        }
        dragList.Clear();
    }

	void Drag(){ 
		dragTime += Time.deltaTime;

		// Cancels the drag if any chained piece has turned white during it.
		if(CheckWhite()){
			dragList.Clear();
			firstPuzzle = null;
			currentPuzzle = null;
			UpdateState();
			return;
		}

        Puzzle nearPuzzle = null;
        
        GetCurrentHitPuzzleAll();
        for(int i = 0; i < hitPuzzles.Count;i++){
            nearPuzzle = hitPuzzles[i];
            
            //色違いならなにもしない
            if(nearPuzzle == null){
                continue;
            }
            if(nearPuzzle.PuzzleColor != firstPuzzle.PuzzleColor){
                continue;
            }
            //白色ならなにもしない
            if(firstPuzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
                continue;
            }
            //隣じゃなければ何もしない
            if(((nearPuzzle.transform.position - currentPuzzle.transform.position).magnitude) >= param.width){
                continue;
            }
            //すでにリストに入ってる
            if(CheckList(dragList,nearPuzzle)){
				// Moving back onto the piece before the tail undoes the last step by removing the
				// tail. Any other piece already in the chain is ignored.
				if(dragList.Count > 1 && dragList[dragList.Count - 2].Equals(nearPuzzle)){
					dragList[dragList.Count - 2].StartScale();
					dragList.Remove(currentPuzzle);
				}else{
            		continue;
				}
            }else{
                nearPuzzle.StartScale();
                dragList.Add(nearPuzzle);
            }

			// The slide sound's variation index grows with the chain length, capped at 7 pieces,
			// which gives indices 0 to 6.
			int effect = dragList.Count;
			if(effect >= 7){
				effect = 7;
			}

			if(effect > 0){
				MonoSingleton<ComboEffectManager>.instance.Create_Chain(nearPuzzle.transform.position, dragList.Count);
				Sound.SE.PlayByOrder(SoundData.SE.foley_prop_program_slide_w_a_01, Vector3.zero, effect - 1);
			}else{
				MonoSingleton<ComboEffectManager>.instance.HideChainEffect();
				Sound.SE.PlayByOrder(SoundData.SE.foley_prop_program_slide_w_a_01);
			}
            currentPuzzle = nearPuzzle;
        }
		nextTime += Time.deltaTime;
		// Bounces id between 0 and the last chain index, moving the particle one piece per frame
		// and clamping it when the chain shrinks.
		id += add;
		if(id > dragList.Count - 1){
			id = dragList.Count - 1;
			add = -1;
		}
		if(id < 0){
			id = 0;
			add = 1;
		}
		nextTime = 0;
		dragEffect.gameObject.transform.position = dragList[id].transform.position;
		dragEffect.enableEmission = true;

		UpdateState();
	}
	
	bool CheckWhite(){
		foreach(Puzzle p in dragList){
			if(p.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// For the first 0.1 s of a drag every piece keeps DEFAULT. After that, the chain shows DRAG
	/// and all other pieces show HIDE.
	/// </summary>
	void UpdateState(){
		if(dragTime <= 0.1f){
			foreach(Puzzle puzzle in puzzles){
				puzzle.State = Puzzle.PuzzleState.DEFAULT;
			}
			return;
		}

		foreach(Puzzle puzzle in puzzles){
			puzzle.State = Puzzle.PuzzleState.HIDE;
		}

		foreach(Puzzle puzzle in dragList){
			puzzle.State = Puzzle.PuzzleState.DRAG;
		}
	}
	
	void FallSet(Puzzle puzzle){
		// The erase effect is created before the piece moves, so it appears where the piece was
		// erased.
		MonoSingleton<EraseEffectManager>.instance.Create(puzzle.transform.position,puzzle.PuzzleColor);

		fallList[puzzle.Position.x].Add(puzzle);
		
		foreach(Puzzle forPuzzle in puzzles){
			if(forPuzzle.Position.x != puzzle.Position.x){
				continue;
			}
			if(forPuzzle.transform.position.y > puzzle.transform.position.y){
				forPuzzle.FallCount++;
			}

		}

		// Stacks refilled pieces above the column's spawn base, one intervalY per piece erased in
		// that column so far, before recoloring through DropColor.
		puzzle.transform.position = fallPosList[puzzle.Position.x] + new Vector3(0,fallList[puzzle.Position.x].Count * param.intervalY,0);

		DropColor(puzzle);
		puzzle.InfectionReset();
	}

	bool CheckList(List<Puzzle> list,Puzzle puzzle){
		foreach(Puzzle p in list){
			if(p.Equals(puzzle)){
				return true;
			}
		}
		return false;
	}

	public Color GetColor(int color){
		if(colorBit.RED == color){
			return param.RedColor;
		}else if(colorBit.GREEN == color){
			return param.GreenColor;
		}else if(colorBit.BLUE == color){
			return param.BlueColor;
		}else if(colorBit.YELLOW == color){
			return param.YellowColor;
		}else if(colorBit.MAGENTA == color){
			return param.MagentaColor;
		}else if(colorBit.CYAN == color){
			return param.CyanColor;
		}else if(colorBit.ORANGE == color){
			return param.OrangeColor;
		}else if(colorBit.WHITE == color){
			return param.WhiteColor;
		}
		return Color.white;
	}

	/// <summary>
	/// Green, yellow, magenta, cyan and orange choose between variant sprites based on colorType
	/// and mixType. Unknown values fall back to WhiteSprite.
	/// </summary>
	public Sprite GetSprite(int color){
		if(colorBit.RED == color){
			return param.RedSprite;
		}else if(colorBit.GREEN == color){
			if(colorType == ColorType.COLOR){
				return param.GreenPrimarySprite;
			}else{
				if(mixType == MixType.GRADATION){
					return param.GreenGradationSprite;
				}else{
					return param.GreenPastelSprite;
				}
			}
		}else if(colorBit.BLUE == color){
			return param.BlueSprite;
		}else if(colorBit.YELLOW == color){
			if(colorType == ColorType.COLOR){
				return param.YellowPrimarySprite;
			}else{
				if(mixType == MixType.GRADATION){
					return param.YellowGradationSprite;
				}else{
					return param.YellowPastelSprite;
				}
			}
		}else if(colorBit.MAGENTA == color){
			if(mixType == MixType.GRADATION){
				if(colorType == ColorType.COLOR){
					return param.VioletGradationSprite;
				}else{
					return param.MagentaGradationSprite;
				}
			}else{
				return param.MagentaSprite;
			}
		}else if(colorBit.CYAN == color){
			if(mixType == MixType.GRADATION){
				return param.CyanGradationSprite;
			}else{
				return param.CyanSprite;
			}
		}else if(colorBit.ORANGE == color){
			if(mixType == MixType.GRADATION){
				return param.OrangeGradationSprite;
			}else{
				return param.OrangeSprite;
			}
		}else if(colorBit.WHITE == color){
			return param.WhiteSprite;
		}else{
			return param.WhiteSprite;
		}
	}

	public ColorType ColorType{ get{ return colorType; } set{colorType = value;}}
	public MixType MixType{ get{ return mixType; } set{mixType = value;} }
	public PuzzleColorBit ColorBit{ get{ return colorBit; } }

	/// <summary>
	/// The start collider grows at 300 units per second until its radius exceeds 500, about 1.7 s.
	/// Only then does play begin, after which the collider is parked far off-board and reset.
	/// </summary>
	IEnumerator GameStartCoroutine(){
		gameStartCollider.enabled = true;
		gameStartCollider.gameObject.transform.position = new Vector3(0,0,0);

		while(true){
			gameStartCollider.radius += Time.deltaTime * 300;
			if(gameStartCollider.radius > 500){
				break;
			}
			yield return null;
		}

		isActive = true;

		gameStartCollider.gameObject.transform.position = new Vector3(10000,0,0);
		gameStartCollider.radius = 0;
		gameStartCollider.enabled = false;

		yield return null;
	}

	/// <summary>
	/// The game-over collider grows at 500 units per second until its radius exceeds 1000. All
	/// pieces are then hidden, leaving only their inner frames visible.
	/// </summary>
	IEnumerator GameOverCoroutine(){
		gameOverCollider.enabled = true;
		gameOverCollider.gameObject.transform.position = new Vector3(0,0,0);

		while(true){
			gameOverCollider.radius += Time.deltaTime * 500;
			if(gameOverCollider.radius > 1000){
				break;
			}
			yield return null;
		}

		gameOverCollider.gameObject.transform.position = new Vector3(10000,0,0);
		gameOverCollider.radius = 0;
		gameOverCollider.enabled = false;


		foreach(Puzzle puzzle in puzzles){
			puzzle.gameObject.renderer.enabled = false;
			puzzle.inFrameRenderer.enabled = true;
			puzzle.outFrameRenderer.enabled = false;
			puzzle.effectInfect.gameObject.SetActive(false);
		}

		yield return null;
	}

	public float MutationTime{ get{ return currentMutationTime; } }

	/// <summary>
	/// At the last level and at levels from MultiMutationLevel up, nonWhiteTime accumulates while
	/// the white count stays at or below the limit for that level, and resets to zero otherwise.
	/// </summary>
	void UpdateMutation(){
		if(currentFeverLevel == param.FeverTables.Length - 1){
			int count = 0;
			foreach(Puzzle puzzle in puzzles){
				if(puzzle.PuzzleColor == colorBit.WHITE){
					count ++;
				}
			}
			if(count <= param.ExtraWhiteLimit){
				nonWhiteTime += Time.deltaTime;
			}else{
				nonWhiteTime = 0;
			}
		}else if(currentFeverLevel >= param.MultiMutationLevel){
			int count = 0;
			foreach(Puzzle puzzle in puzzles){
				if(puzzle.PuzzleColor == colorBit.WHITE){
					count ++;
				}
			}
			if(count <= param.WhiteLimit){
				nonWhiteTime += Time.deltaTime;
			}else{
				nonWhiteTime = 0;
			}
		}
		
		// The mutation timer pauses while dragging and is held at zero while isDanger is set.
		if(firstPuzzle != null){
			return;
		}

		if(isDanger){
			mutationTime = 0;
			return;
		}

		mutationTime += Time.deltaTime;
		if(mutationTime > currentMutationTime){
			//連続して白ブロックが消えない対策
			if(currentFeverLevel == param.FeverTables.Length - 1){
				if(nonWhiteTime >= param.ExtraMultiMutationTimeMax){
					WhiteMutation();
					WhiteMutation();
					WhiteMutation();
				}
			}else if(currentFeverLevel >= param.MultiMutationLevel){
				if(nonWhiteTime >= param.MultiMutationTimeMax){
					WhiteMutationMulti();
					nonWhiteTime = 0;
				}else{
					WhiteMutation();
				}
			}else{
				WhiteMutation();
			}
			mutationTime = 0;
		}
	}

	//白ブロックへの変化
	void WhiteMutation(){
		// Picks uniformly among non-white pieces not already scheduled to mutate. mutationTime is
		// passed while it still exceeds currentMutationTime.
		List<Puzzle> list = new List<Puzzle>();
		foreach(Puzzle puzzle in puzzles){
			//白じゃなくて、白以外が消える予定じゃなければリストに
			if(puzzle.PuzzleColor != colorBit.WHITE && !puzzle.IsMutation){
				list.Add(puzzle);
			}
		}
		int rand = UnityEngine.Random.Range(0,list.Count);
		list[rand].SetMutation(mutationTime);
	}
	
	//白ブロックへの変化
	void WhiteMutationMulti(){
		//白以外のパネルでかつ白に変身しないものの番号
		List<Puzzle> list = new List<Puzzle>();
		foreach(Puzzle puzzle in puzzles){
			//白じゃなくて、白以外が消える予定じゃなければリストに
			if(puzzle.PuzzleColor != colorBit.WHITE && !puzzle.IsMutation){
				list.Add(puzzle);
			}
		}
		int rand = UnityEngine.Random.Range(0,list.Count);
		list[rand].SetMutation(mutationTime);

		Puzzle mutationPuzzle = list[rand];
		list.Clear();

		// Non-white neighbors of the chosen piece also mutate, even if they were already
		// scheduled.
		GetNearPanel(mutationPuzzle,list);
		foreach(Puzzle puzzle in list){
			puzzle.SetMutation(mutationTime);
		}
	}

	/// <summary>
	/// Marks neighbors whose color would change when OR-ed with the first piece's color. For
	/// example, a 1 next to a 4 gets guide color 5.
	/// </summary>
	void GuideOn(){
		if(firstPuzzle == null){
			return;
		}
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.Equals(firstPuzzle)){
				continue;
			}
			float distance = (puzzle.transform.position - firstPuzzle.transform.position).magnitude;
			if(distance <= param.width){
				if(puzzle.PuzzleColor != (firstPuzzle.PuzzleColor | puzzle.PuzzleColor)){
					puzzle.IsGuide = true;
					puzzle.GuideColor = (firstPuzzle.PuzzleColor | puzzle.PuzzleColor);
				}
			}
		}
	}

	void GuideOff(){
		foreach(Puzzle puzzle in puzzles){
			puzzle.IsGuide = false;
		}
	}

	public int FerverTarget{ get{ return feverTarget; } }
	public int FeverNum{ get{ return feverNum; } }

	void UpdateFever(){
		if(isFever){
			return;
		}

		// Counting stops while isFever is set. Each erased piece of the target color lowers
		// feverNum, and the gauge is updated with the remaining count.
		foreach(Puzzle dragPuzzle in dragList){
			if(dragPuzzle.PuzzleColor == feverTarget){
				feverNum--;
			}
		}

		foreach(Puzzle feverPuzzle in dragList){
			if(feverPuzzle.PuzzleColor == feverTarget){

                Color color = GetColor(feverPuzzle.PuzzleColor);
                color.a = param.LaserAlpha;

				MonoSingleton<FeverEffectManager>.instance.createLaser(color, feverPuzzle.gameObject.transform.position);
				
				MonoSingleton<GameManager>.instance.FeverGaugeContoroller.AddFever(feverNum);
			}
		}

		// Reaching zero sets the gauge to 0, locks counting through isFever and starts the norma
		// effect. ResetFever later clears the lock.
		if(feverNum <= 0){
			MonoSingleton<GameManager>.instance.FeverGaugeContoroller.AddFever(0);
			isFever = true;
			FindObjectOfType<NormaEffectManager>().StartEffect();
		}
	}
	
	/// <summary>
	/// Removes the target's bits from every piece not already in dragList. Pieces left with value 0
	/// are queued for erase: for target 3, a 1 is erased, while a 5 becomes 4.
	/// </summary>
	public void Fever(){
		foreach(Puzzle puzzle in puzzles){
			if(CheckList(dragList,puzzle)){
				continue;
			}
			int color = puzzle.PuzzleColor;
			color = color & (~FerverTarget);
			if(color == 0){
				dragList.Add(puzzle);
            }else{
                puzzle.PuzzleColor = color;
            }
		}
		
		MonoSingleton<ScoreManager>.instance.AddScore(param.feverBonus);
		MonoSingleton<ComboEffectManager>.instance.Create_NormaBonus(Vector3.zero, param.feverBonus, Vector3.one * 1.5f, feverTarget);
		MonoSingleton<FeverEffectManager>.instance.createFeverParticle();
		Sound.SE.PlayByOrder(SoundData.SE.fx_shining_w_k_01);
		// At level index 6 the next target, and the drop rates that go with it, are set before
		// FeverErase refills the board.
		if(currentFeverLevel == 6){
			ResetFever();
		}
		FeverErase();
	}
	
	public void ResetFever(){
		// Loads the next quota entry from the current table. After the last entry, it wraps to
		// entry 0 of a randomly chosen table at this level.
		feverTarget = param.FeverTables[currentFeverLevel].level[currentFeverTableID].table[currentFeverID].color;
		feverNum = param.FeverTables[currentFeverLevel].level[currentFeverTableID].table[currentFeverID].num;

		currentFeverID++;

		if(currentFeverLevel == 6){
			ChangeDropRate();
		}

		if(currentFeverID >= param.FeverTables[currentFeverLevel].level[currentFeverTableID].table.Length){
			currentFeverID = 0;
			currentFeverTableID = UnityEngine.Random.Range(0, param.FeverTables[currentFeverLevel].level.Length);
		}

		MonoSingleton<GameManager>.instance.FeverGaugeContoroller.SetFever(feverNum, feverTarget);
		isFever = false;
	}

	//感染済みかどうか
	public bool IsInfectionPrev(Puzzle puzzle){
		foreach(Puzzle p in puzzles){
			if(p.isInfectionPrev){
				if(((p.gameObject.transform.position - puzzle.gameObject.transform.position).magnitude) < param.width){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Using more than half the board as the threshold means 15 of 28 white pieces start the
	/// warning. Each transition fires only once because of isDanger.
	/// </summary>
	void CheckDanger(){
		//死にかけ用の警告音
		int num = 0;
		foreach(Puzzle puzzle in puzzles){
			if(puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				num ++;
			}
		}
		//一定数を超えると音とループ始める
		if(num > puzzles.Length / 2){
			if(!isDanger){
				MonoSingleton<GameManager>.instance.Warning();
				isDanger = true;
			}
		}else{//足りないならループやめる
			if(isDanger){
				MonoSingleton<GameManager>.instance.EscapeWarning(2f,3f);
				isDanger = false;
			}
		}
	}

	public int CurrentFeverLevel{ get{ return currentFeverLevel; } }

	/// <summary>
	/// The timer keeps counting below zero once the window expires, but combo stays 0 until
	/// AddCombo restarts the window.
	/// </summary>
	void UpdateComboTime(){
		currentComboTime -= Time.deltaTime;
		if(currentComboTime <= 0){
			combo = 0;
		}
	}

	void AddCombo(){
		combo++;
		currentComboTime = param.comboTime;
	}

	/// <summary>
	/// Spreads the parent's color bits to adjacent non-white pieces whose OR with the parent would
	/// differ from their own color. For example, a 2 next to parent 1 heads toward 3, and
	/// ColorInfection's true result hides the parent.
	/// </summary>
	public void Infection(Puzzle parent){
		bool isBlink = false;
		foreach(Puzzle puzzle in puzzles){
			//パネル比較後略
			if(puzzle.Equals(parent)){
				continue;
			}
			//白ならさようなら
			if(puzzle.PuzzleColor == colorBit.WHITE){
				continue;
			}
			//親と一緒ならさようなら
			if(puzzle.PuzzleColor == parent.PuzzleColor){
				continue;
			}
			//距離が遠いならさようなら
			if(((puzzle.gameObject.transform.position - parent.gameObject.transform.position).magnitude > param.width)){
				continue;
			}

			//最終感染色を決める
			int finalColor = puzzle.PuzzleColor | parent.PuzzleColor;
			if(puzzle.PuzzleColor == finalColor){
				continue;
			}

			//視認性に移行しているかどうか
			if(puzzle.ColorInfection(finalColor, (parent.transform.position - puzzle.transform.position).normalized)){
				parent.Invisible();
			}

			// A piece that has become white after infection stops infecting and triggers the blink
			// sound, which plays only when the parent is white.
			if(puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE){
				isBlink = true;
				puzzle.InfectionReset();
			}
		}

		if(isBlink && parent.PuzzleColor == colorBit.WHITE){
			Sound.SE.PlayByOrder(SoundData.SE.fx_bad_virus_w_b_01);
		}
	}

	/// <summary>
	/// Drains by longHoldSpeed per second while dragging and refills by longHoldAddTime per second
	/// otherwise, clamped to 0 to longHoldMax.
	/// </summary>
	void UpdateLongHold(){
		if(IsDrag()){
			longHoldGage -= param.longHoldSpeed * Time.deltaTime;
			if(longHoldGage <= 0){
				longHoldGage = 0;
			}
		}else{
			longHoldGage += param.longHoldAddTime * Time.deltaTime;
			if(longHoldGage >= param.longHoldMax){
				longHoldGage = param.longHoldMax;
			}
		}
	}

	/// <summary>
	/// True only while the gauge is fully drained by a continuous drag.
	/// </summary>
	public bool isLongHold(){
		if(longHoldGage <= 0){
			return true;
		}
		return false;
	}
	public bool IsDrag(){
		//ドラッグ中はtrue
		if(firstPuzzle != null){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lets each piece refresh its look, for example after ColorType or MixType has changed.
	/// </summary>
	public void ColorUpdate(){
		foreach(Puzzle puzzle in puzzles){
			puzzle.UpdateColor();
		}
	}

}
}
