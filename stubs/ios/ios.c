/*
 * Stand-in for the iPhone's native calls (the iOS plugin is not rebuilt).
 * Written from the game's caller, 002_Assets/src/Assets/Plugins/Android/MusicPlayerInterface.cs,
 * which imports _IsHeadphonePlugged, _IsMusicPlaying and _GetIOSVolume with [DllImport("__Internal")].
 * The phone's state lives in the static variables below; the Player changes it through the ios_Set...
 * setters (UnityEngine.NativeStandIn wraps them). Built by UnityEngine.csproj into libios.so.
 */

/* The phone's audio state: headphones plugged in, no other app playing music, volume 0.5. */
static int headphonePlugged = 1;
static int musicPlaying = 0;
static float volume = 0.5f;

/*
 * The C# side declares `extern bool _IsHeadphonePlugged()`; .NET marshals such a bool by default
 * as a 4-byte BOOL, so the stand-in returns an int (0 or 1).
 */
int _IsHeadphonePlugged(void)
{
    return headphonePlugged ? 1 : 0;
}

/* 1 when another app plays music, else 0. */
int _IsMusicPlaying(void)
{
    return musicPlaying ? 1 : 0;
}

/* The phone's output volume, 0 to 1. */
float _GetIOSVolume(void)
{
    return volume;
}

/* Setters for the Player. */
void ios_SetHeadphonePlugged(int plugged)
{
    headphonePlugged = plugged ? 1 : 0;
}

void ios_SetMusicPlaying(int playing)
{
    musicPlaying = playing ? 1 : 0;
}

void ios_SetVolume(float v)
{
    volume = v;
}
