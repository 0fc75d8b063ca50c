/*
 * Stores a global sound switch in PlayerPrefs and applies it to AudioListener.volume; a missing
 * key counts as on.
 */
using UnityEngine;

namespace CommonWorkFlow.SoundManager
{
    /// <summary> 声音总开关，存于 PlayerPrefs "mSound"（"0" 关，其他为开） </summary>
    public static class MSoundManager
    {
        private const string SoundKey = "mSound";

        public static bool isAllVolumeOn()
        {
            return PlayerPrefs.GetString(SoundKey) != "0";
        }

        public static void StopAllSound()
        {
            PlayerPrefs.SetString(SoundKey, "0");
            AudioListener.volume = 0f;
        }

        public static void OpenAllSound()
        {
            PlayerPrefs.SetString(SoundKey, "1");
            AudioListener.volume = 1f;
        }
    }
}
