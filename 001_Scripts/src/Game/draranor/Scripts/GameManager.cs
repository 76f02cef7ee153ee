/*
 * Runs one game session's flow and its music. Start restores the BGM, SE and puzzle settings saved
 * in PlayerPrefs under keys prefixed with Ranking.KeyTeam, applies them, locks the UI buttons and
 * plays the title track. GameReady waits for the title track's next bar, then starts the puzzle
 * and both stage tracks, with the crush track silent; Warning and EscapeWarning crossfade between
 * those two tracks. A 3-second IsFade window blocks overlapping crossfades: a request that arrives
 * inside it is kept in FadeRequest, and Update applies it once FadeTimer runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace draranor
{
  public class GameManager : MonoSingleton<GameManager>
  {
    /// <summary>
    /// Suffixes appended to Ranking.KeyTeam to form the PlayerPrefs keys; changing one leaves
    /// values already saved under the old key unread.
    /// </summary>
    public string KeyBGM = "BGM";
    public string KeySE = "SE";
    public string KeyMixType = "Mix";
    public string KeyColorType = "Color";
    public string KeyExtraRelese = "Extra";

    /// <summary>
    /// Stored as 1 or 0 so they can be written with PlayerPrefs.SetInt; 1 means enabled and is the
    /// default when no key exists.
    /// </summary>
    public int IsBgm = 1;
    public int IsSE = 1;
    public int IsExtraRelese = 0;
    public bool IsExtraStage = false;
    public MixType PlayerMixType = MixType.GRADATION;
    public ColorType PlayerColorType = ColorType.COLOR;

    /// <summary>
    /// GoTitle uses this as the fade-out length for each track name it is given.
    /// </summary>
    [SerializeField]
    private float TitleFadeOutTime = 1.46f;    // タイトル画面BGM「m00_title_electro_intro_loop_sus」が消えるのにかかる時間
    [SerializeField]
    private float WaitTime = 0f;              // ゲーム開始から始めるまでにかかる待ち時間
    /// <summary>
    /// Counts down from 3 after each crossfade; IsFade stays true until it reaches zero.
    /// </summary>
    private float FadeTimer = 0f;
    private bool IsFade = false;

    public FeverGuage FeverGaugeContoroller;
    public LevelUpEffectBackColor ScrollCont;
    public GameGUIController UIController;

    /// <summary>
    /// Full master volume, which the pause ramp halves and later restores; GoTitle also resets
    /// Sound.BGM.MasterVolume to it.
    /// </summary>
    [SerializeField]
    private float bgmMasterVol;
    /// <summary>
    /// EnterPause and ExitPause set these as an opposite pair, and Update clears each one when its
    /// ramp finishes.
    /// </summary>
    private bool isInPauseBGM = false;
    private bool isoutPauseBGM = false;
    [SerializeField]
    private float pausebgmtime = 0.1f;
    /// <summary>
    /// Set by Retray so that the next close of the fade window forces the normal track instead of
    /// any queued warning.
    /// </summary>
    [HideInInspector]
    public bool isRetry = false;
    private float pausefadetimer = 0f;
    public GameObject CopyRight;

    private static float fadeTimeRate4titleCall = 0.15f;   // トランジションが何割行われた時AI発動の音声を再生するか
    private bool isPlayedTitleCall = false;

    /// <summary>
    /// Which of the two stage tracks is, or should be, the audible one.
    /// </summary>
    enum eREQUEST
    {
      NORMAL,
      WARNING,
    }

    /// <summary>
    /// FadeRequest is the wanted state and PlayingBGM the state last crossfaded to; Update compares
    /// them when the fade window closes.
    /// </summary>
    private eREQUEST FadeRequest = eREQUEST.NORMAL;
    private eREQUEST PlayingBGM = eREQUEST.NORMAL;

    /// <summary>
    /// Makes the first Warning after GameReady or Retray a no-op when no fade is running, so it
    /// neither plays the voice nor swaps tracks.
    /// </summary>
    private bool isPlayFirst = true;



    void Awake()
    {
      // Loads the extra-unlock flag here, before any Start method can query GetExtraRelese.
      LoadExtraRelese();
      MonoSingleton<PauseManager>.instance.Reset();
    }

    void Start()
    {
      // The second argument is the default for a missing key, so sound is on at first run.
      IsBgm = PlayerPrefs.GetInt(Ranking.KeyTeam + KeyBGM, 1);
      IsSE  = PlayerPrefs.GetInt(Ranking.KeyTeam + KeySE, 1);
      GetPuzzleSettings();
      // Writes the just-loaded values back and pushes them into PuzzleManager; GetPuzzleSettings
      // must run first or the field defaults would be saved instead.
      SetPuzzleSettings();
      // Applies the loaded flags through SetBGMSettings and SetSESettings, which set the mute
      // states and save the flags again.
      InitSoundSettings();
      UIController.ButtonLock();
      Sound.BGM.Play(SoundData.BGM.m00_title_electro_intro_loop_sus);
      // Stops the voice that GameOverReady plays, in case it is still sounding when this scene
      // starts.
      Sound.SE.StopByOrder(SoundData.SE.voice_female_ai_signal_lost_w_a_01, -1);
    }

    void Update()
    {
      // Plays the stand-by voice once, when the scene transition's fade-out passes 15 percent; the
      // flag keeps later frames from replaying it.
      if( !isPlayedTitleCall && submit.Fade.instance != null && submit.Fade.instance.getState() == submit.Fade.STATE.FADE_OUT && submit.Fade.instance.getRate() > fadeTimeRate4titleCall )
      {
        Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_infection_system_stand_by_w_a_01, Vector2.zero, -1);
        isPlayedTitleCall = true;
      }
      // With no fade object there is no transition to wait for, so the voice plays on the first
      // frame.
      if( !isPlayedTitleCall && submit.Fade.instance == null )
      {
        Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_infection_system_stand_by_w_a_01, Vector2.zero, -1);
        isPlayedTitleCall = true;
      }

      // 音楽フェード
      if (IsFade)
      {
        FadeTimer -= Time.deltaTime;
        if (FadeTimer <= 0)
        {
          // Cleared before Warning or EscapeWarning is called so that they take their not-fading
          // branch and start a real crossfade, which reopens the 3-second window.
          IsFade = false;
          if (PlayingBGM != FadeRequest)
          {
            // After Retray the normal track wins, whatever was queued.
            if (isRetry)
            {
              EscapeWarning(2f, 3f);
              PlayingBGM = FadeRequest;
              isRetry = false;
              return;
            }
            switch (FadeRequest)
            {
              case eREQUEST.NORMAL:
                EscapeWarning(2f, 3f);
                break;
              case eREQUEST.WARNING:
                Warning();
                break;
            }
            PlayingBGM = FadeRequest;
          }
          isRetry = false;
        }
      }
      // Pause ramp: over pausebgmtime seconds, master volume goes linearly from full to half. For
      // example, with 0.1 s and 0.05 s elapsed it is 0.75 of bgmMasterVol. The else branch pins
      // the end value and stops the ramp.
      if (isInPauseBGM && !isoutPauseBGM)
      {
        if (pausefadetimer < pausebgmtime)
        {
          Sound.BGM.MasterVolume = Mathf.Lerp(bgmMasterVol, bgmMasterVol / 2f, pausefadetimer / pausebgmtime);
          pausefadetimer += Time.deltaTime;
        }
        else
        {
          Sound.BGM.MasterVolume = bgmMasterVol / 2f;
          pausefadetimer = 0f;
          isInPauseBGM = false;
        }
      }
      else if (isoutPauseBGM && !isInPauseBGM)
      {
        // The same ramp in reverse, from half back to full, after ExitPause.
        if (pausefadetimer < pausebgmtime)
        {
          Sound.BGM.MasterVolume = Mathf.Lerp(bgmMasterVol / 2f, bgmMasterVol, pausefadetimer / pausebgmtime);
          pausefadetimer += Time.deltaTime;
        }
        else
        {
          Sound.BGM.MasterVolume = bgmMasterVol;
          pausefadetimer = 0f;
          isoutPauseBGM = false;
        }
      }
    }
    /// <summary>
    /// An iterator, so it must be started as a coroutine; calling it directly runs none of its
    /// body.
    /// </summary>
    public IEnumerator GameReady()
    {
      isPlayFirst = true;
      // Delays the switch until the title track's next bar boundary so the stage music starts on
      // the beat; see GetSyncWaitTime.
      float waittime = Sound.BGM.GetSyncWaitTime(BPM.BPM125, SoundData.BGM.m00_title_electro_intro_loop_sus);
      yield return new WaitForSeconds(waittime);
      Sound.BGM.Stop(SoundData.BGM.m00_title_electro_intro_loop_sus);
      MonoSingleton<WindowManager>.instance.CloseWindow();
      MonoSingleton<PuzzleManager>.instance.StartPuzzle();
      // On the extra stage, switches the puzzle to NightMare and grants RankParam.ExtraBonus up
      // front, shown with the all-erase bonus effect; Retray repeats this block.
      if (IsExtraStage)
      {
        MonoSingleton<PuzzleManager>.instance.NightMare();
        MonoSingleton<ScoreManager>.instance.AddScore(MonoSingleton<ScoreManager>.instance.RankParam.ExtraBonus);
        MonoSingleton<ComboEffectManager>.instance.Create_AllEreseBonus(Vector3.zero,ScoreManager.instance.RankParam.ExtraBonus,0);
      }
      MonoSingleton<PauseManager>.instance.UnLock();
      UIController.StartAnimStart();
      MonoSingleton<TypingEffectManager>.instance.StartGame();
      UIController.ButtonUnLock();
      CopyRight.SetActive(false);

      // Both stage tracks start together, and the crush track is held at volume 0, so a later
      // Warning or EscapeWarning only changes their volumes.
      Sound.BGM.Play(SoundData.BGM.m01_stage_electro_intro_loop_sus);
      Sound.BGM.FadeIn(SoundData.BGM.m01_stage_electro_intro_loop_sus, 0f, 0.7f, 5f);
      Sound.BGM.Play(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus);
      Sound.BGM.SetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus, 0f);
      
      Sound.SE.StopByOrder(SoundData.SE.voice_female_ai_infection_system_stand_by_w_a_01, -1);
      Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_link_start_w_a_01, Vector2.zero, -1);
    }

    // スコアボードが表示されたら呼ばれる
    public void GameStart()
    {
    }

    /// <summary>
    /// Begins the end sequence: saves the score, locks the buttons and pause, and starts the end
    /// animation, whose finish in GameGUIController calls GameOver.
    /// </summary>
    public void GameOverReady()
    {
      ScoreManager.instance.SaveScore();
      UIController.ButtonLock();
      UIController.EndAnimStart();
      MonoSingleton<TypingEffectManager>.instance.EndGame();
      MonoSingleton<PauseManager>.instance.Lock();
      Sound.SE.StopByOrder(SoundData.SE.voice_female_ai_warning_w_a_01, -1);
      Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_signal_lost_w_a_01, Vector2.zero, -1);
    }

    // アニメーション終了で呼ばれる
    public void GameOver()
    {
      MonoSingleton<WindowManager>.instance.LaunchWindow(eSCENES.RESULT);
    }

    /// <summary>
    /// Restarts the session in place without loading a scene: resets the puzzle and the score,
    /// replays the start animation, clears leftover effects and returns to the normal track.
    /// </summary>
    public void Retray()
    {
      PuzzleManager.instance.ResetPuzzle();
      PuzzleManager.instance.StartPuzzle();
      ScoreManager.instance.ResetScore();
      if (IsExtraStage)
      {
        MonoSingleton<PuzzleManager>.instance.NightMare();
        MonoSingleton<ScoreManager>.instance.AddScore(MonoSingleton<ScoreManager>.instance.RankParam.ExtraBonus);
        MonoSingleton<ComboEffectManager>.instance.Create_AllEreseBonus(Vector3.zero,ScoreManager.instance.RankParam.ExtraBonus,0);
      }
      isPlayFirst = true;
      UIController.ButtonUnLock();
      UIController.StartAnimStart();
      MonoSingleton<TypingEffectManager>.instance.StartGame();
      // A quick 1-second return to the normal track; if a crossfade is already running, this only
      // queues NORMAL.
      EscapeWarning(1f, 1f);

      MonoSingleton<FeverEffectManager>.instance.StopEffect();
      MonoSingleton<ComboEffectManager>.instance.AllEffectHide();
      MonoSingleton<FeverEffectManager>.instance.DeleteEffect();
      MonoSingleton<EraseEffectManager>.instance.DeleteEffect();
      MonoSingleton<GameManager>.instance.FeverGaugeContoroller.Eraseeffect.DeleteEffect();
      // Together with FadeTimer = 0 below, makes the next Update close the fade window at once and
      // take the isRetry branch.
      isRetry = true;
      // Starts the ramp from half to full master volume, the same one used when leaving pause.
      ExitPause();
      Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_link_start_w_a_01, Vector2.zero, -1);
      
      FadeTimer = 0f;
    }

    // タイトル帰還ボタンから呼ばれる
    public IEnumerator GoTitle(float time, List<string> sound)
    {
      // タイトル画面BGMを消す。
      yield return new WaitForSeconds(time);
      // Each name gets its own fade over TitleFadeOutTime; the fades run on the BGMManager under
      // the DontDestroyOnLoad SoundManager object, so they can continue past the scene load.
      foreach (var name in sound)
      {
        Sound.BGM.FadeOutStop(name, TitleFadeOutTime);
      }
      // Undoes any pause halving before the scene load.
      Sound.BGM.MasterVolume = bgmMasterVol;
      Application.LoadLevel("draranor_Game");
    }

    /// <summary>
    /// 脅威発生時に呼ばれる
    /// </summary>
    public void Warning()
    {
      Debug.Log("Warning");
      // Inside the 3-second window only the request is recorded, and Update applies it when
      // FadeTimer expires.
      if (!IsFade)
      {
        // The first warning after a start is swallowed, and clearing isPlayFirst lets the next one
        // play.
        if (isPlayFirst)
        {
          isPlayFirst = false;
          return;
        }
        Debug.Log("Warning PlayMusic");
        Sound.SE.PlayByOrder(SoundData.SE.voice_female_ai_warning_w_a_01, Vector2.zero, -1);
        //ゲーム中画面BGM「m01_stage_electro_intro_loop_sus」のフェードアウト
        Sound.BGM.FadeOut(SoundData.BGM.m01_stage_electro_intro_loop_sus, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_intro_loop_sus), 0f, 2f);
        //ゲーム中画面BGM「m01_stage_electro_crush_intro_loop_sus」のフェードイン
        Sound.BGM.FadeIn(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus), 0.7f, 2f);
        // Both fields become WARNING, so Update sees no pending change at expiry unless another
        // call overwrites FadeRequest first.
        PlayingBGM = eREQUEST.WARNING;
        FadeRequest = eREQUEST.WARNING;

        // Opens the window: for the next 3 seconds, further Warning or EscapeWarning calls only
        // queue.
        FadeTimer = 3f;
        IsFade = true;
      }
      else
      {
        Debug.Log("Warning FadeRequest");
        FadeRequest = eREQUEST.WARNING;
      }
    }
    // 脅威が終了したら
    public void EscapeWarning(float introfadetime = 2, float crushfadetime = 3)
    {
      // Same pattern as Warning but without the first-call skip; the fade lengths are parameters
      // so that Retray can use 1-second fades.
      if (!IsFade)
      {
        //ゲーム中画面BGM「m01_stage_electro_intro_loop_sus」のフェードイン
        Sound.BGM.FadeIn(SoundData.BGM.m01_stage_electro_intro_loop_sus, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_intro_loop_sus), 0.7f, introfadetime);
        //ゲーム中画面BGM「m01_stage_electro_crush_intro_loop_sus」のフェードアウト
        Sound.BGM.FadeOut(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus), 0f, crushfadetime);
        PlayingBGM = eREQUEST.NORMAL;
        FadeRequest = eREQUEST.NORMAL;

        FadeTimer = 3f;
        IsFade = true;
      }
      else
      {
        // A queued NORMAL replaces an earlier queued WARNING and vice versa: only the last request
        // made in the window counts.
        FadeRequest = eREQUEST.NORMAL;
      }
    }

    public void SetColorType(ColorType type)
    {
      PlayerColorType = type;
    }
    public ColorType GetColorType()
    {
      return PlayerColorType;
    }
    public void SetMixType(MixType type)
    {
      PlayerMixType = type;
    }
    public MixType GetMixType()
    {
      return PlayerMixType;
    }

    /// <summary>
    /// ユーザーの設定を保存する
    /// </summary>
    public void SetPuzzleSettings()
    {
      // Enums are saved as their int values, so reordering MixType or ColorType members would
      // change what saved numbers mean.
      PlayerPrefs.SetInt(Ranking.KeyTeam + KeyMixType, (int)PlayerMixType);
      PlayerPrefs.SetInt(Ranking.KeyTeam + KeyColorType, (int)PlayerColorType);
      MonoSingleton<PuzzleManager>.instance.ColorType = PlayerColorType;
      MonoSingleton<PuzzleManager>.instance.MixType = PlayerMixType;
    }

    /// <summary>
    /// ユーザーの設定を同期する(タイトル＋ゲーム画面両方で行う）
    /// </summary>
    public void GetPuzzleSettings()
    {
      // The COLOR and GRADATION defaults apply when nothing is saved; this only sets the fields,
      // and SetPuzzleSettings is what hands them to PuzzleManager.
      int color = PlayerPrefs.GetInt(Ranking.KeyTeam + KeyColorType, (int)ColorType.COLOR);
      int mix = PlayerPrefs.GetInt(Ranking.KeyTeam + KeyMixType, (int)MixType.GRADATION);
      PlayerMixType = (MixType)mix;
      PlayerColorType = (ColorType)color;
    }

    /// <summary>
    /// エクストラモードが解放されているか
    /// </summary>
    /// <returns>解放されているか</returns>
    public bool GetExtraRelese()
    {
      // Any nonzero stored value counts as unlocked.
      if (IsExtraRelese == 0)
      {
        return false;
      }
      else
      {
        return true;
      }
    }
    /// <summary>
    /// エクストラモードを解放するか
    /// </summary>
    public void SetExtraRelese(bool frag)
    {
      // Only changes the in-memory flag; SaveExtraRelese must be called to persist it.
      if (frag)
      {
        IsExtraRelese = 1;
      }
      else
      {
        IsExtraRelese = 0;
      }
    }
    /// <summary>
    /// エクストラモードかどうかを保存する
    /// </summary>
    public void SaveExtraRelese()
    {
      PlayerPrefs.SetInt(Ranking.KeyTeam + KeyExtraRelese, IsExtraRelese);
    }
    
    /// <summary>
    /// エクストラモードか取得する
    /// </summary>
    public void LoadExtraRelese()
    {
      // A missing key gives 0, so extra mode starts locked.
      IsExtraRelese = PlayerPrefs.GetInt(Ranking.KeyTeam + KeyExtraRelese, 0);
    }

    public void SetBGMSettings(bool enable)
    {
      if (enable)
      {
        IsBgm = 1;
      }
      else
      {
        IsBgm = 0;
      }
      // Mute is the inverse of the enabled flag, and the flag is saved at once.
      Sound.BGM.Mute = !enable;
      PlayerPrefs.SetInt(Ranking.KeyTeam + KeyBGM, IsBgm);
    }

    public bool GetBGMSettings()
    {
      // Only exactly 1 counts as on, unlike GetExtraRelese, which accepts any nonzero value.
      if (IsBgm == 1)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public void SetSESettings(bool enable)
    {
      if (enable)
      {
        IsSE = 1;
      }
      else
      {
        IsSE = 0;
      }
      Sound.SE.Mute = !enable;
      PlayerPrefs.SetInt(Ranking.KeyTeam + KeySE, IsSE);
    }

    public bool GetSESettings()
    {
      if (IsSE == 1)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Reapplies the current flags, so any stored value other than 1 is normalised to 0 and saved.
    /// </summary>
    public void InitSoundSettings()
    {
      if (IsBgm == 1)
      {
        SetBGMSettings(true);
      }
      else
      {
        SetBGMSettings(false);
      }
      if (IsSE == 1)
      {
        SetSESettings(true);
      }
      else
      {
        SetSESettings(false);
      }
    }

    /// <summary>
    /// Only sets flags; Update performs the ramp over the following frames.
    /// </summary>
    public void EnterPause()
    {
      isInPauseBGM = true;
      isoutPauseBGM = false;
    }

    public void ExitPause()
    {
      isInPauseBGM = false;
      isoutPauseBGM = true;
    }
  }
}
