// Android の Java 側の代役 (stand-in): Java のプラグインも端末もここには無いので、ゲームのスクリプト
// (TwitterUtility, AndroidInterface) が呼ぶ所だけを書き、呼び出しを "[android] CALL(args)" と表示する。
// GetStatic<AndroidJavaObject> と Call<AndroidJavaObject> は新しい代役のオブジェクトを返す。
// RuntimePlatform もここに置く (ゲームが名指しする Android と IPhonePlayer)。
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer,
	}

	public class AndroidJavaObject : IDisposable
	{
		// 表示用: クラス名、または取り出したフィールド名・メソッド名
		internal readonly string javaName;

		// 例: [android] new android.content.Intent(android.intent.action.SEND)
		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Print("new " + className + Arguments(args));
		}

		// 表示せずに作る (GetStatic, Call<T> の戻り値、AndroidJavaClass)
		internal AndroidJavaObject(string javaName, bool silent)
		{
			this.javaName = javaName;
		}

		// 例: [android] startActivity(android.content.Intent)
		public void Call(string methodName, params object[] args)
		{
			Print(methodName + Arguments(args));
		}

		// 例: [android] putExtra(android.intent.extra.TEXT, ...)
		public T Call<T>(string methodName, params object[] args)
		{
			Print(methodName + Arguments(args));
			return Result<T>(methodName);
		}

		// 例: [android] GetStatic currentActivity
		public T GetStatic<T>(string fieldName)
		{
			Print("GetStatic " + fieldName);
			return Result<T>(fieldName);
		}

		// Java 側の参照を放すだけ (表示しない)
		public void Dispose()
		{
		}

		public override string ToString()
		{
			return javaName;
		}

		internal static void Print(string call)
		{
			Console.WriteLine("[android] " + call);
		}

		static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(name, true);
			}
			return default(T);
		}

		static string Arguments(object[] args)
		{
			if (args == null)
			{
				return "()";
			}
			return "(" + string.Join(", ", args.Select(Argument)) + ")";
		}

		static string Argument(object arg)
		{
			if (arg == null)
			{
				return "null";
			}
			if (arg is bool b)
			{
				return b ? "true" : "false";
			}
			return Convert.ToString(arg, CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		// 例: [android] class com.unity3d.player.UnityPlayer
		public AndroidJavaClass(string className) : base(className, true)
		{
			Print("class " + className);
		}
	}
}
