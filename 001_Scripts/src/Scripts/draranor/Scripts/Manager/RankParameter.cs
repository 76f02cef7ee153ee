/*
 * Asset holding integer rank thresholds from SSS down to D, plus an ExtraBonus score.
 */
using UnityEngine;

namespace draranor
{
  /// <summary>
  /// ランクパラメータ
  /// </summary>
  public class RankParameter : ScriptableObject
  {
    public int SSSRank;
    public int SSRank;
    public int SRank;
    public int ARank;
    public int BRank;
    public int CRank;
    public int DRank;
    public int ExtraBonus;
  }
}
