// 見るためのコマンド: show (ゲームの様子)、board (盤面)、inspect (インスペクタのように値を見る)。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using draranor;

namespace Player
{
	public static class View
	{
		/// <summary>
		/// Show reads each of these names from the WindowManager by Build.Get and lists a window
		/// only when that field is not null, its object is active itself and its GUI_Window reports
		/// IsActivate; the list keeps this order.
		/// </summary>
		static readonly string[] WindowFields = { "Title", "Option", "Ranking", "Help", "Pause", "Result", "Game", "RetryDialog", "TitleDialog" };

		/// <summary>
		/// The manager is found again on every use, so the commands follow scene changes and get
		/// null in a scene that has no PuzzleManager.
		/// </summary>
		static PuzzleManager Manager { get { return UnityEngine.Object.FindObjectOfType<PuzzleManager>(); } }

		public static Puzzle[] Puzzles()
		{
			PuzzleManager pm = Manager;
			// Gives null when there is no manager; Board checks for this before calling Board_,
			// which does not check.
			return pm == null ? null : Build.Get<Puzzle[]>(pm, "puzzles");
		}

		/// <summary>
		/// At most two decimals with a period, whatever the culture: 3.14159f gives "3.14", 1.50f
		/// gives "1.5" and 2f gives "2".
		/// </summary>
		static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

		public static string Show()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("scene " + Host.SceneName + ", time " + F(Time.time) + " s");
			WindowManager wm = UnityEngine.Object.FindObjectOfType<WindowManager>();
			if (wm != null)
			{
				var open = WindowFields.Where(f => Build.Get<GameObject>(wm, f) != null && Build.Get<GameObject>(wm, f).activeSelf && Build.Get<GameObject>(wm, f).GetComponent<GUI_Window>().IsActivate);
				s.AppendLine("windows open: " + (open.Any() ? string.Join(", ", open) : "none"));
			}
			ScoreManager sm = UnityEngine.Object.FindObjectOfType<ScoreManager>();
			if (sm != null) s.AppendLine("score " + sm.score + ", high score " + Ranking.GetHighScore());
			PuzzleManager pm = Manager;
			if (pm != null && pm.Param != null)
			{
				// The norma is shown as the colour letter of FerverTarget times FeverNum, for
				// example "R x 3".
				s.AppendLine("active " + pm.IsActive + ", level " + pm.CurrentFeverLevel + ", norma " + Letter(pm, pm.FerverTarget) + " x " + pm.FeverNum);
				s.Append(Board_(pm));
			}
			return s.ToString();
		}

		public static string Board()
		{
			PuzzleManager pm = Manager;
			return pm == null || Puzzles() == null ? "no board\n" : Board_(pm);
		}

		static string Letter(PuzzleManager pm, int color)
		{
			// The colour values come from the manager's own ColorBit instance, so they are
			// compared one by one rather than switched on; a value matching none of them prints
			// "?".
			PuzzleColorBit c = pm.ColorBit;
			if (color == c.WHITE) return "W";
			if (color == c.RED) return "R";
			if (color == c.GREEN) return "G";
			if (color == c.BLUE) return "B";
			if (color == c.YELLOW) return "Y";
			if (color == c.MAGENTA) return "M";
			if (color == c.CYAN) return "C";
			if (color == c.ORANGE) return "O";
			return "?";
		}

		/// <summary>六角形を高さごとの行に (奇数の列は半段ずれる)。番号と色の文字、隠れていれば "."。</summary>
		static string Board_(PuzzleManager pm)
		{
			Puzzle[] puzzles = Puzzles();
			StringBuilder s = new StringBuilder();
			// The array index is paired before nulls are dropped, so printed numbers stay array
			// positions. Rows group by y rounded to one decimal (100.04 and 99.96 both give
			// 100.0), so the half-step columns form rows of their own; the highest row comes
			// first.
			var rows = puzzles.Select((p, i) => new { p, i }).Where(x => x.p != null)
				.GroupBy(x => Math.Round(x.p.transform.position.y, 1)).OrderByDescending(g => g.Key);
			foreach (var row in rows)
			{
				foreach (var x in row.OrderBy(x => x.p.transform.position.x))
				{
					// Each cell is the index padded to three characters plus one letter, for
					// example "  7R "; "." means the sprite renderer is disabled.
					string cell = !x.p.spRenderer.enabled ? "." : Letter(pm, x.p.PuzzleColor);
					s.Append(x.i.ToString().PadLeft(3)).Append(cell).Append(' ');
				}
				s.AppendLine();
			}
			return s.ToString();
		}

		// ---- inspect ----
		public static string Inspect(GameObject g)
		{
			StringBuilder s = new StringBuilder();
			Write(g, 0, s);
			return s.ToString();
		}

		static void Write(GameObject g, int depth, StringBuilder s)
		{
			string pad = new string(' ', depth * 2);
			// Two spaces per depth level; "(inactive)" uses activeInHierarchy, so it also marks
			// objects under an inactive parent.
			s.AppendLine(pad + g.name + (g.activeInHierarchy ? "" : " (inactive)"));
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is Transform) continue;
				string state = c is Behaviour b && !b.enabled ? " (disabled)" : "";
				s.AppendLine(pad + "  [" + c.GetType().Name + "]" + state + " " + Values(c));
			}
			foreach (Transform child in g.transform)
				if (child.gameObject.activeSelf) Write(child.gameObject, depth + 1, s);
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static string Values(Component c)
		{
			List<string> parts = new List<string>();
			// The walk goes up the base types and stops at MonoBehaviour, Behaviour or Component,
			// so members of those three classes never appear.
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Engine types show public fields and public readable non-indexed properties. Game
				// types show public fields and private fields marked SerializeField, as the
				// inspector does.
				bool engine = t.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in t.GetFields(Members))
				{
					// Names containing "<" are auto-property backing fields; constants are skipped
					// as well.
					if (f.Name.Contains("<") || f.IsLiteral) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (engine && !f.IsPublic) continue;
					parts.Add(f.Name + "=" + Format(f.GetValue(c)));
				}
				if (engine)
					foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "material")
							parts.Add(p.Name + "=" + Format(p.GetValue(c)));
			}
			return string.Join(", ", parts);
		}

		static string Format(object v)
		{
			if (v == null) return "None";
			// Unity objects print their name. A destroyed one compares equal to null through
			// Unity's == operator, so it prints "None" like a missing reference.
			if (v is UnityEngine.Object o) return o == null ? "None" : o.name;
			if (v is float f) return F(f);
			if (v is double d) return d.ToString("0.###", CultureInfo.InvariantCulture);
			if (v is string str) return "\"" + str + "\"";
			if (v is Vector3 v3) return "(" + F(v3.x) + ", " + F(v3.y) + ", " + F(v3.z) + ")";
			if (v is Vector2 v2) return "(" + F(v2.x) + ", " + F(v2.y) + ")";
			if (v is Bounds bd) return "(center " + Format(bd.center) + ", size " + Format(bd.size) + ")";
			if (v is Color c) return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
			// Strings are handled above, so they never reach here as character lists.
			if (v is IEnumerable e && !(v is string))
			{
				var items = e.Cast<object>().ToList();
				// Items are formatted recursively. Past 12 only the count is added, so 20 items
				// give the first 12 and then ", ...(20)".
				return "[" + string.Join(", ", items.Take(12).Select(Format)) + (items.Count > 12 ? ", ...(" + items.Count + ")" : "") + "]";
			}
			// Everything else, such as ints, bools and enums, uses invariant Convert.ToString.
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
