using UnityEngine;

namespace draranor 
{
  public class SoundManager : MonoSingleton<SoundManager>
  {
    /// <summary>
    /// BGM管理クラス
    /// </summary>
    [HideInInspector]
    public BGMManager bgm;
    /// <summary>
    /// SE管理クラス
    /// </summary>
    [HideInInspector]
    public SEManager se;
    // Use this for initialization
    void Awake()
    {
      bgm = GetComponentInChildren<BGMManager>();
      se = GetComponentInChildren<SEManager>();
      DontDestroyOnLoad(gameObject);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
  }

  public static class Sound
  {
    /// <summary>
    /// BGM管理クラス
    /// </summary>
    public static BGMManager BGM
    {
      get
      {
        return SoundManager.instance ? SoundManager.instance.bgm : null;
      }
    }

    /// <summary>
    /// SE管理クラス
    /// </summary>
    public static SEManager SE
    {
      get
      {
        return SoundManager.instance ? SoundManager.instance.se : null;
      }
    }
  }
}
