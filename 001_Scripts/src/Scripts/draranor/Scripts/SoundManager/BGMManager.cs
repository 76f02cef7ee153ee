/*
 * Adds track-name helpers to ralvato.BGMController. Each helper resolves a name to a BGMPlayer
 * through OutIntroLoop and, when one is found, either runs that player's fade coroutine on this
 * component or reads its volume. GetSyncWaitTime uses the same lookup to measure how far the named
 * track is from its next bar.
 */
using UnityEngine;

namespace draranor
{
  public class BGMManager : ralvato.BGMController
  {
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// When OutIntroLoop finds no player for the name, nothing happens and no error is raised; the
    /// fade methods below behave the same way.
    /// </summary>
    public void FadeIn(string name, float startVolume, float targetVolume, float fadeSec)
    {
      ralvato.BGMPlayer player = null;
      if (OutIntroLoop(name, ref player))
      {
        StartCoroutine(player.FadeIn(startVolume, targetVolume, fadeSec));
      }
    }

    public void FadeOut(string name, float startVolume, float targetVolume, float fadeSec)
    {
      ralvato.BGMPlayer player = null;
      if (OutIntroLoop(name, ref player))
      {
        StartCoroutine(player.FadeOut(startVolume, targetVolume, fadeSec));
      }
    }

    public void FadeOutStop(string name, float fadeSec)
    {
      ralvato.BGMPlayer player = null;
      if (OutIntroLoop(name, ref player))
      {
        StartCoroutine(player.FadeOutStop(fadeSec));
      }
    }

    /// <summary>
    /// Returns -1 and logs an error when the name has no player; GameManager passes this value
    /// straight in as a fade start volume.
    /// </summary>
    public float GetVolume(string name)
    {
      ralvato.BGMPlayer player = null;
      if (OutIntroLoop(name, ref player))
      {
        return player.GetVolume();
      }
      Debug.LogError("Null Ref");
      return -1f;
    }

    /// <summary>
    /// 次の再生を実行するまでの待機時間を算出する（一小節にヒットさせて再生を開始させたいときに使います！！！！）
    /// </summary>
    /// <param name="bpm">楽曲のBPM値(http://instantbpm.com/がお勧め</param>
    /// <param name="name">対象の名前</param>
    /// <returns>待機する秒数</returns>
    public float GetSyncWaitTime(float bpm, string name)
    {
      // Works in samples at a fixed rate of 44100 per second. Example: bpm 120 gives 0.5 s per
      // beat and a 2 s, 88200-sample bar; at timeSamples 100000 the position in the bar is 11800,
      // so 76400 samples remain and the result is about 1.73 s. Exactly on a boundary, it returns
      // a full bar, not 0.
      AudioSource audio = GetAudioSorce(name);

      // 1小節の長さを求める
      float oneMeasureTime = 44100f * (60f / bpm) * 4f;  // 4 拍子
      float time = audio.timeSamples;
      float waittime = oneMeasureTime - (time % oneMeasureTime);
      return waittime / 44100f;
    }

    /// <summary>
    /// オーディオソースを取得
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private AudioSource GetAudioSorce(string name)
    {
      ralvato.BGMPlayer player = null;
      if (OutIntroLoop(name, ref player))
      {
        return player.audio;
      }
      return null;
    }
  }
}
