/*
 * Manual test harness where OnGUI draws buttons that play, pause, stop and mute sound through the
 * Sound accessors using the names typed into the BGM and SE fields, while Update logs a BGM sync
 * wait time every frame.
 */
using UnityEngine;

namespace draranor
{
  /// <summary>
  /// 単体テスト
  /// </summary>
  public class UnitTest : MonoBehaviour
  {
    public string BGM;
    public string SE;
    void Update()
    {
      // Sound.BGM returns null when no SoundManager instance exists, so one must be present in the
      // scene.
      Debug.Log(Sound.BGM.GetSyncWaitTime(125, SoundData.BGM.m01_stage_electro_intro_loop_sus));
    }
    void OnGUI()
    {
      if (GUI.Button(new Rect(100, 100, 100, 50), "BGM再生"))
      {
        Sound.BGM.Play(BGM);
      }
      if (GUI.Button(new Rect(200, 100, 100, 50), "BGM一時停止"))
      {
        Sound.BGM.Pause(BGM);
      }
      if (GUI.Button(new Rect(300, 100, 100, 50), "BGM停止"))
      {
        Sound.BGM.Stop(BGM);
      }
      if (GUI.Button(new Rect(100, 200, 100, 50), "SE再生"))
      {
        Sound.SE.PlayByOrder(SE, transform.position, -1);
      }
      if (GUI.Button(new Rect(200, 200, 100, 50), "SE停止"))
      {
        Sound.SE.StopByOrder(SE, -1);
      }
      if (GUI.Button(new Rect(100, 300, 100, 50), "BGMミュート"))
      {
        Sound.BGM.Mute = !Sound.BGM.Mute;
      }
      if (GUI.Button(new Rect(200, 300, 100, 50), "SEミュート"))
      {
        Sound.SE.Mute = !Sound.SE.Mute;
      }
    }
  }
}
