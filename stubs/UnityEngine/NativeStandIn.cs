// iPhone のネイティブ呼び出しの代役 (stand-in) を .NET から使うための、ホスト (Player) 側の呼び出し。
// ゲームの MusicPlayerInterface は [DllImport("__Internal")] で _IsHeadphonePlugged, _IsMusicPlaying,
// _GetIOSVolume を呼ぶ。Register がその "__Internal" を、UnityEngine.dll の隣の libios.so
// (stubs/ios/ios.c を UnityEngine.csproj のビルドが gcc でビルドしたもの) に向ける。
// Set... は端末の状態 (ヘッドホン、他のアプリの音楽、音量) を変える。
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class NativeStandIn
	{
		const string LibraryFile = "libios.so";

		static readonly HashSet<Assembly> registered = new HashSet<Assembly>();
		static IntPtr library;

		static NativeStandIn()
		{
			Register(typeof(NativeStandIn).Assembly);
		}

		// GAME_ASSEMBLY の DllImport("__Internal") を libios.so に向ける (同じアセンブリに何度呼んでもよい)
		public static void Register(Assembly gameAssembly)
		{
			lock (registered)
			{
				if (registered.Add(gameAssembly))
				{
					NativeLibrary.SetDllImportResolver(gameAssembly, Resolve);
				}
			}
		}

		// ヘッドホンが挿さっているか
		public static void SetHeadphones(bool plugged)
		{
			ios_SetHeadphonePlugged(plugged ? 1 : 0);
		}

		// 他のアプリが音楽を再生しているか
		public static void SetMusicPlaying(bool playing)
		{
			ios_SetMusicPlaying(playing ? 1 : 0);
		}

		// 端末の音量 (0 から 1)
		public static void SetVolume(float volume)
		{
			ios_SetVolume(volume);
		}

		static IntPtr Resolve(string libraryName, Assembly assembly, DllImportSearchPath? searchPath)
		{
			if (libraryName != "__Internal")
			{
				return IntPtr.Zero;
			}
			lock (registered)
			{
				if (library == IntPtr.Zero)
				{
					library = NativeLibrary.Load(FindLibrary());
				}
				return library;
			}
		}

		// UnityEngine.dll の隣、なければアプリの出力フォルダ
		static string FindLibrary()
		{
			string beside = Path.Combine(Path.GetDirectoryName(typeof(NativeStandIn).Assembly.Location) ?? "", LibraryFile);
			if (File.Exists(beside))
			{
				return beside;
			}
			string output = Path.Combine(AppContext.BaseDirectory, LibraryFile);
			if (File.Exists(output))
			{
				return output;
			}
			throw new DllNotFoundException(LibraryFile + " (the iPhone's native stand-in) is neither beside "
				+ beside + " nor in " + AppContext.BaseDirectory);
		}

		[DllImport("__Internal")]
		static extern void ios_SetHeadphonePlugged(int plugged);

		[DllImport("__Internal")]
		static extern void ios_SetMusicPlaying(int playing);

		[DllImport("__Internal")]
		static extern void ios_SetVolume(float volume);
	}
}
