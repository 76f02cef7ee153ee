/*
 * Holds the puzzle's tuning values as a ScriptableObject asset edited in the Inspector: grid
 * layout, fall speed, difficulty and infection curves, scoring with combo and chain multipliers,
 * the long-hold gauge, game-over timing, and the sprites, colors and materials for each panel
 * color. The Header attributes only group fields in the Inspector and do not change any value. The
 * serializable classes at the end nest as LevelTable, which holds FeverTable arrays, each a list
 * of FeverTableParam color-and-count pairs.
 */
using UnityEngine;

namespace draranor
{
  //---------------------------
  // パラメータマネージャ
  // パネル表示のパラメータをここで設定し、全体の調整しやすくします
  //---------------------------
  public class PuzzleParameter : ScriptableObject
  {
    /// <summary>
    /// パネル一つあたりのオフセット値を設定します
    /// </summary>
    [Header("パネル位置の全体オフセット")]
    public Vector3 offset;                                        // パネル一つあたりのオフセット値を設定します
    /// <summary>
    /// パネルを表示させる数（内容はint値）
    /// </summary>
    [Header("パネルの数")]
    public int numX;                                            // 表示させるパネルのX軸の数
    public int numY;                                            // 表示させるパネルのY軸の数
    /// <summary>
    /// パネルのサイズを調整します
    /// </summary>
    [Header("パネルのサイズ")]
    public int width;                                            // パネル自体のサイズを調整します。
    public int height;
    /// <summary>
    /// パネル同士の間隔を調整できます
    /// </summary>
    [Header("パネルの間隔")]
    public float intervalX;                                          // パネル同士の間隔を調整できます。
    /// <summary>
    /// Vertical counterpart of intervalX, just as height pairs with width.
    /// </summary>
    public float intervalY;
    /// <summary>
    /// パズルのプレハブを設定します
    /// </summary>
    [Header("パズルのプレハブ")]
    public GameObject PuzzlePrefab;

    [Header("落下速度")]
    public float fallSpeed;                                          // パズルの落下スピード

    /// <summary>
    /// Numeric fields start at zero until the asset sets them, and nothing in this class clamps or
    /// checks them.
    /// </summary>
    [Header("最大難易度になる時間(秒)")]
    public float maxDifficultyTime;                                  // 最大の難易度になるまでの時間
    /// <summary>
    /// Each curve is followed by a maximum-time field, but the pairing is by name only; this class
    /// does not combine them.
    /// </summary>
    [Header("白の感染:カーブ")]
    public AnimationCurve infectionCurve;                            // 白の感染時間のカーブ
    [Header("白の感染:最大時間")]
    public float maxInfectionTime;                                   // 白の感染時間の最大
    [Header("突然変異:カーブ")]
    public AnimationCurve mutationCurve;                             // 突然変異の時間のカーブ
    [Header("突然変異:最大時間")]
    public float maxMutationTime;                                    // 突然変異の時間の最大

    [Header("ガイド表示までのホールド時間(未使用)")]
    public float guideTime;                                          // ガイドが表示されるまでの秒数

    [Header("パズル1個あたりのスコア")]
    public int puzzleScore;                                          // パズル1個あたりのスコア
    [Header("フィーバーボーナス")]
    public int feverBonus;                                           // フィーバー達成時のスコア
    [Header("コンボボーナス(コンボ数×ボーナス)")]
    public int comboBonus;                                           // コンボボーナス
    [Header("コンボボーナス上限")]
    public int comboBonusLimit;                                      // コンボボーナス上限
    [Header("全消しボーナス")]
    public int allDeleteBonus;                                       // 全消しボーナス

    [Header("前兆で点滅し始める残り秒数")]
    public float blinkTime;                                          // 点滅開始残り秒数

    /// <summary>
    /// Each element is a LevelTable, defined at the end of this file.
    /// </summary>
    [Header("ノルマテーブル")]
    public LevelTable[] FeverTables;
    [Header("チェーン加算倍率")]
    public float chainAdd;                                           // チェーン加算倍率
    [Header("チェーン最大倍率")]
    public float chainMax;                                           // チェーン最大倍率
    [Header("コンボ加算倍率")]
    public float comboAdd;                                           // コンボ加算倍率
    [Header("コンボ最大倍率")]
    public float comboMax;                                           // コンボ最大倍率
    [Header("コンボが途切れる時間(秒)")]
    public float comboTime;                                          // コンボが終了する時間

    /// <summary>
    /// Two stacked Header attributes, both shown above invisibleTimeCurve in the Inspector.
    /// </summary>
    [Header("感染時の無敵時間")]
    [Header("無敵時間のカーブ")]
    public AnimationCurve invisibleTimeCurve;                        // 無敵時間のカーブ
    [Header("白の個数による感染時間の")]
    public float whiteNumInfectionRate;                              // 白の個数による感染時間の増減率

    [Header("ゲームオーバーになるまでの余裕時間")]
    public float gameOverInterval;                                   // ゲームオーバーになるまでの余裕時間

    [Header("コンボボーナスを表示する座標")]
    public Vector3 ComboBonusPos;

    [Header("長押しゲージ回復量")]
    public float longHoldAddTime;                                    // 長押しの持続限界が回復する量
    [Header("長押しゲージ最大量")]
    public float longHoldMax;                                        // 長押しゲージ 最大値
    [Header("長押しゲージが減る速度")]
    public float longHoldSpeed;                                      // 長押し時に無敵時間が減る速さ
    
    [Header("白が複数突然変異を始めるレベル")]
    public float MultiMutationLevel;                                 // 白[複数発生]開始レベル
    [Header("白がn個以下の最大時間(通常)")]
    public float MultiMutationTimeMax;                               // 白がnコ以下の最大時間
    [Header("白がn個以下の最大時間(発狂)")]
    public float ExtraMultiMutationTimeMax;                          // 発狂時の白がnコ以下の最大時間
    [Header("3個発生条件(n個以下が続くと発狂)")]
    public int ExtraWhiteLimit;                                      // 発狂が継続される条件n以下
    [Header("2個発生条件(n個以下が続くと発狂)")]
    public int WhiteLimit;                                           // 発狂が始まる条件n以下

    [Header("ゲームオーバーをチェックする間隔")]
    public float GameOverCheckTime;                                // ゲームオーバー判定を行う間隔
    
    [Header("レーザーのアルファ値")]
    public float LaserAlpha;

    /// <summary>
    /// This Header attaches to FrameSprite, the next field, despite the comment line between them.
    /// </summary>
    [Header("各色のスプライト")]
    // 各色のスプライト
    public Sprite FrameSprite;
    public Sprite RedSprite;
    /// <summary>
    /// Two fields declared in one statement, a primary and a pastel variant; each is serialized
    /// separately.
    /// </summary>
    public Sprite GreenPrimarySprite, GreenPastelSprite;
    public Sprite BlueSprite;
    public Sprite YellowPrimarySprite, YellowPastelSprite;
    public Sprite CyanSprite;
    public Sprite MagentaSprite;
    public Sprite WhiteSprite;
    public Sprite OrangeSprite;
    [Header("グラデーションスプライト")]
    public Sprite CyanGradationSprite;
    public Sprite YellowGradationSprite;
    public Sprite MagentaGradationSprite;
    public Sprite VioletGradationSprite;
    public Sprite OrangeGradationSprite;
    public Sprite GreenGradationSprite;
    [Header("インフレーム")]
    public Sprite anotherFrame;
    public Sprite defaultFrame;
    
    [Header("各色に対応したカラー")]
    public Color RedColor;
    public Color GreenColor;
    public Color BlueColor;
    public Color CyanColor;
    public Color MagentaColor;
    public Color YellowColor;
    public Color WhiteColor;
    public Color OrangeColor;

    [Header("マテリアル")]
    public Material defaultMaterial;
    public Material dragMaterial;
    public Material blinkMaterial;
    public Material hideMaterial;
  }

  /// <summary>
  /// Serializable so that Unity stores these arrays inside the asset and shows them in the
  /// Inspector.
  /// </summary>
  [System.Serializable]
  public class FeverTableParam
  {
    /// <summary>
    /// A raw int; this file defines no mapping from it to a color.
    /// </summary>
    public int color;
    public int num;
  }

  [System.Serializable]
  public class FeverTable
  {
    /// <summary>
    /// Left null in code; the array is filled from the asset's serialized data.
    /// </summary>
    public FeverTableParam[] table;
  }

  [System.Serializable]
  public class LevelTable
  {
    public FeverTable[] level;
    /// <summary>
    /// The initializer gives eight zeroed entries to objects created in code; deserialization
    /// replaces it with the stored array.
    /// </summary>
    public int[] dropRate = new int[8];
    public float levelUpTime;
  }
}
