/*
 * Defines the sound names that callers pass to the sound managers, such as the BGM track name
 * UnitTest gives to Sound.BGM.GetSyncWaitTime, grouped into nested static classes BGM and SE whose
 * fields each hold the same text as their own name.
 */
using UnityEngine;
// サウンド名(インスペクタ上の名称)
namespace draranor
{
  public static class SoundData
  {
    /// <summary>
    /// BGMの名前一覧
    /// </summary>
    public static class BGM
    {
      /// <summary>
      /// Renaming a field does not change its string, so the field name and the value must be
      /// edited together to keep them equal and to keep matching the entry's name in the inspector.
      /// </summary>
      public static string m01_stage_electro_crush_intro_loop_sus = "m01_stage_electro_crush_intro_loop_sus";
      public static string m01_stage_electro_intro_loop_sus = "m01_stage_electro_intro_loop_sus";
      public static string m00_title_electro_intro_loop_sus = "m00_title_electro_intro_loop_sus";
    }

    /// <summary>
    /// SEの名前一覧
    /// </summary>
    public static class SE
    {
      /// <summary>
      /// These fields are static but neither const nor readonly, so any code may assign them and
      /// callers receive whatever value they hold when read.
      /// </summary>
      public static string foley_prop_program_slide_w_a_01 = "foley_prop_program_slide_w_a_01";
      public static string foley_prop_program_w_a_01 = "foley_prop_program_w_a_01";
      public static string fx_bad_virus_w_a_01 = "fx_bad_virus_w_a_01";
      public static string fx_bad_virus_w_b_01 = "fx_bad_virus_w_b_01";
      public static string fx_bad_w_b_01 = "fx_bad_w_b_01";
      public static string fx_shining_w_h_01 = "fx_shining_w_h_01";
      public static string fx_shining_w_i_01 = "fx_shining_w_i_01";
      public static string fx_shining_w_j_01 = "fx_shining_w_j_01";
      public static string fx_shining_w_k_01 = "fx_shining_w_k_01";
      public static string ui_touch_cancel_w_h_01 = "ui_touch_cancel_w_h_01";
      public static string ui_touch_enter_w_m_01 = "ui_touch_enter_w_m_01";
      public static string voice_female_ai_infection_system_stand_by_w_a_01 = "voice_female_ai_infection_system_stand_by_w_a_01";
      public static string voice_female_ai_link_start_w_a_01 = "voice_female_ai_link_start_w_a_01";
      public static string voice_female_ai_signal_lost_w_a_01 = "voice_female_ai_signal_lost_w_a_01";
      public static string voice_female_ai_warning_w_a_01 = "voice_female_ai_warning_w_a_01";
      public static string fx_shining_w_l_01 = "fx_shining_w_l_01";
      public static string fx_good_combo_w_a_01 = "fx_good_combo_w_a_01";
      public static string fx_good_rank_in_w_a_01 = "fx_good_rank_in_w_a_01";
      public static string ui_telop_gamestart_w_d_01 = "ui_telop_gamestart_w_d_01";
      public static string fx_shining_w_m_01 = "fx_shining_w_m_01";
    }
  }
}
