/*
 * Scrolls a block of text in a GUIText by changing its pixel offset. Update dispatches on state,
 * which other scripts set: Move only scrolls, InGame scrolls while fading down to minAlpha, and
 * OutGame scrolls while fading up to full opacity. Each fading state drops back to Move once its
 * alpha limit is reached. Start fills the text and sets the speed.
 */
using UnityEngine;

namespace draranor
{
	public class TypingEffect : MonoBehaviour {
		[SerializeField] GUIText guit;
		public string text;
		public eTypingState state = eTypingState.Wait;

		public int id;
		/// <summary>
		/// InGame fades down to this alpha, then clamps alpha to it and switches to Move.
		/// </summary>
		public float minAlpha;							//	透明度最小値
		/// <summary>
		/// Alpha change per second in both fading states; for example, 0.5 fades from 1 to 0.2 in
		/// 1.6 s.
		/// </summary>
		public float speedAlpha;						//	加減算アルファスピード
		/// <summary>
		/// Start sets this from speedYDefault, and nothing in this class changes it afterwards.
		/// </summary>
		public float speedY;							//	Y移動速度
		public float speedYDefault;						//	Y移動速度初期値
		public float speedYInGame;						//	Y移動速度インデックス値

		void Start () {
			// The text shown is this fixed multi-line string, which replaces any value set in the
			// inspector.
			text = 
"public void L_SystemLoad\n" +
"{\n" +
"   L_Time = 0.0f;\n" +
"   isL21 = false;\n" +
"   isInhexSystemSetUp = false;\n" +
"   inhexLoadTime = 0.0f;\n" +
"}\n" +
"                                                                                   \n" +
"\n" +
"void InhexHacking()                                                                 \n" +
"\n" +
"{                                                                                     \n" +
"\n" +
"    isInhexSystemSetup = true;                                                          \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    if (System.Inhex.IsHacking())                                              \n" +
"\n" +
"    {                                                                                 \n" +
"\n" +
"        return;                                                                       \n" +
"\n" +
"    }                                                                                 \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    if (IsSystemScaning == Virus.Completed()                                            \n" +
"\n" +
"    ||  isInfection == true )                                                         \n" +
"\n" +
"    {                                                                                 \n" +
"\n" +
"        return;                                                                       \n" +
"\n" +
"    }                                                                                 \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    isInhex = false;                                                                  \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    inhexLoadTime += VirusTime.deltaTime;                                                  \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    if ((InhexSystem.inhexLoadTime - inhexTime) < param.virusTime)     \n" +
"\n" +
"    {                                                                                 \n" +
"\n" +
"        isInhexSystemSetUp = true;                                                       \n" +
"\n" +
"    }                                                                                 \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"    if( LTime > System.InhexTime )                                                     \n" +
"\n" +
"    {                                                                                 \n" +
"\n" +
"                                                                                       \n" +
"\n" +
"        L_Hacking(21);                                                                  \n" +
"\n" +
"        if(virus.InComandPCLine.isInComand || tcpProtocol.isActive)                    \n" +
"\n" +
"        {                                                                               \n" +
"\n" +
"        InhexSystemInitialize();                                                        \n" +
"\n" +
"        }                                                                               \n" +
"\n" +
"        isHacking = true;                                                           \n" +
"\n" +
"    }                                                                                 \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"                                                                                      \n" +
"\n" +
"}                                                                                     \n" +
"\n" +
"";
			// Only this assignment copies text into the GUIText; later changes to the text field
			// do not reach it.
			guit.text = text;
			speedY = speedYDefault;
		}
		
		// Update is called once per frame
		void Update () {
			// Wait and unknown states do nothing, so the text stays still.
			switch(state){
			case eTypingState.Wait:
				Wait();
				break;

			case eTypingState.Move:
				Move();
				break;

			case eTypingState.InGame:
				InGame();
				break;

			case eTypingState.OutGame:
				OutGame();
				break;

			default:
				break;
			}
		}

		void Move(){
			Vector2 temp = guit.pixelOffset;
			// The offset grows by speedY times deltaTime; at 60 px/s, a 0.5 s frame adds 30
			// pixels, and a negative speed reverses the direction.
			temp.y += Time.deltaTime * speedY;
			guit.pixelOffset = temp;				//	移動
		}

		void InGame(){
			Move();

			// The check uses last frame's alpha; for example, with alpha 0.25, minAlpha 0.2 and a
			// step of 0.1, alpha goes to 0.15 for one frame, then clamps to 0.2.
			if(guit.color.a < minAlpha){
				state = eTypingState.Move;
				setAlpha(minAlpha);
				return;
			}

			setAlpha(guit.color.a - speedAlpha * Time.deltaTime);
		}

		void OutGame(){
			Move();
			
			// setAlpha may be given more than 1 once; for example, 0.95 plus 0.1 is 1.05, and the
			// next frame clamps alpha to 1 and returns to Move.
			if(guit.color.a >= 1.0f){
				state = eTypingState.Move;
				setAlpha(1.0f);
				return;
			}

			setAlpha(guit.color.a + speedAlpha * Time.deltaTime);
		}

		void Wait(){
		}

		void setAlpha(float alpha){
			Color col = guit.color;
			col.a = alpha;
			guit.color = col;
		}

		/// <summary>
		/// Adds to the vertical offset rather than setting it; for example, offset 100 with offsetY
		/// -40 becomes 60.
		/// </summary>
		public void SetPixelOffsetY(float offsetY){
			Vector2 offset = guit.pixelOffset;
			offset.y += offsetY;
			guit.pixelOffset = offset;
		}

		public float GetPixelOffsetY(){
			return guit.pixelOffset.y;
		}

	}
}
