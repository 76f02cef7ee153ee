using UnityEngine;

namespace draranor
{
  public class GameGUIController : MonoSingleton<GameGUIController>
  {
    /// <summary>
    /// パネルオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject Panel;
    /// <summary>
    /// スコアオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject Score;
    /// <summary>
    /// ポーズオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject Pause;
    /// <summary>
    /// ヘルプオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject Help;
    /// <summary>
    /// ボタンのコライダー
    /// </summary>
    [SerializeField]
    private Collider2D button;
    /// <summary>
    /// タップの文字
    /// </summary>
    [SerializeField]
    private GameObject tapToStart;
    /// <summary>
    /// スタートのアニメーション
    /// </summary>
    [SerializeField]
    private Animator startAnim;
    /// <summary>
    /// 終了のアニメーション
    /// </summary>
    [SerializeField]
    private Animator endAnim;
    /// <summary>
    /// スタート中か
    /// </summary>
    private bool IsStart = false;
    /// <summary>
    /// 終了中か
    /// </summary>
    private bool IsEnd = false;
    /// <summary>
    /// 現在ポーズ中か
    /// </summary>
    [HideInInspector]
    public bool IsPause = false;
    /// <summary>
    /// 現在ヘルプ中か
    /// </summary>
    [HideInInspector]
    public bool IsHelp = false;
    /// <summary>
    /// 今ゲーム開始演出中か
    /// </summary>
    public bool StartingNow { get { return IsStart; } }
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
      if (IsPause)
      {
        Pause.GetComponent<SpriteSwitcher>().SwitchSprite(1);
      }
      else
      {
        Pause.GetComponent<SpriteSwitcher>().SwitchSprite(0);
      }

      if (IsHelp)
      {
        Help.GetComponent<SpriteSwitcher>().SwitchSprite(1);
      }
      else
      {
        Help.GetComponent<SpriteSwitcher>().SwitchSprite(0);
      }
    }
    /// <summary>
    /// ボタンのコライダーをオフにする
    /// </summary>
    public void ButtonLock()
    {
      button.enabled = false;
      Help.GetComponent<Collider2D>().enabled = false;
    }
    /// <summary>
    /// ボタンのコライダーをオンにする
    /// </summary>
    public void ButtonUnLock()
    {
      button.enabled = true;
      Help.GetComponent<Collider2D>().enabled = true;
    }
    /// <summary>
    /// ゲーム開始演出アニメーション開始
    /// </summary>
    public void StartAnimStart()
    {
      IsStart = true;
      tapToStart.SetActive(false);
      SwitchPanel(true, false);
      startAnim.gameObject.SetActive(true);
      startAnim.SetTrigger("GameStart");
    }
    /// <summary>
    /// ゲーム終了演出アニメーション開始
    /// </summary>
    public void EndAnimStart()
    {
      IsEnd = true;
      SwitchPanel(false, true);
      endAnim.gameObject.SetActive(true);
      endAnim.SetTrigger("GameEnd");
    }
    /// <summary>
    /// アニメーション終了時
    /// </summary>
    private void AnimEnd()
    {
      if (IsStart)
      {
        startAnim.SetTrigger("GameStartEnd");
        IsStart = false;
        startAnim.gameObject.SetActive(false);
      }
      else if (IsEnd)
      {
        endAnim.SetTrigger("GameEndEnd");
        IsEnd = false;
        endAnim.gameObject.SetActive(false);
        MonoSingleton<GameManager>.instance.GameOver();

      }
    }
    /// <summary>
    /// パネルかスコアを切り替える
    /// </summary>
    /// <param name="score"></param>
    /// <param name="panel"></param>
    private void SwitchPanel(bool score, bool panel)
    {
      Panel.SetActive(panel);
      Score.SetActive(score);
    }
  }
}
