/*
 * Sets up an array of scrolling typing effects and scales their font size and offsets to the
 * screen width. It starts the first two moving, with the second one lower. Each frame, any effect
 * that passes the upper limit is wrapped back below. StartGame and EndGame switch every effect
 * between in-game and default speed.
 */
using UnityEngine;

namespace draranor
{
	public class TypingEffectManager : MonoSingleton<TypingEffectManager> {
		private const float fixFirstOffsetY = -640.0f;
		private const float fixLimitOffestY = 1050.0f;
		private const float fixScreenWidth = 640.0f;

		public GameObject[] effectArray;
		
		TypingEffect[] typing;
		GUIText[] typingText;
		float firstOffsetY;
		float limitOffestY;
		Vector2 fixPixelOffet;
		int fixFontSize;

		void Start () {
			typing = new TypingEffect[effectArray.Length];
			typingText = new GUIText[typing.Length];

			for(int i = 0; i < typing.Length;++i){
				typing[i] = effectArray[i].GetComponent<TypingEffect>();
				typing[i].id = i;
			}
			
			for(int i = 0; i < typing.Length;++i){
				typingText[i] = effectArray[i].GetComponent<GUIText>();
			}

			fixPixelOffet = new Vector2(-211.0f,300.0f);
			fixFontSize = 8;

			Resize();

			// This needs at least two entries in effectArray.
			typing[0].state = eTypingState.Move;
			typing[1].SetPixelOffsetY(firstOffsetY);
			typing[1].state = eTypingState.Move;
		}
		
		void Update () {
			for(int i = 0;i < typing.Length;++i){
				if(typing[i].GetPixelOffsetY() > limitOffestY){
					// Twice the start offset, e.g. -1280 at 640 width, lets the wrapped effect
					// re-enter behind the other one.
					typing[i].SetPixelOffsetY(firstOffsetY*2);					
				}
			}
		}

		public void StartGame(){
			for(int i = 0;i < typing.Length;++i){
				typing[i].state = eTypingState.InGame;
				typing[i].speedY = typing[i].speedYInGame;
			}
		}

		public void EndGame(){
			for(int i = 0;i < typing.Length;++i){
				typing[i].state = eTypingState.OutGame;
				typing[i].speedY = typing[i].speedYDefault;
			}
		}

		void Resize(){
			float baseScreenWidth = Screen.width / fixScreenWidth;
			// At 1280 width, the factor is 2, so the font is 16, the offset is (-422, 600), first
			// is -1280 and limit is 2100.
			int fontSize = (int)(baseScreenWidth * fixFontSize);
			Vector2 offset = baseScreenWidth * fixPixelOffet;
			float first = baseScreenWidth * fixFirstOffsetY;
			float limit = baseScreenWidth * fixLimitOffestY;

			for(int i = 0; i < typingText.Length;++i){
				typingText[i].fontSize = fontSize;
				typingText[i].pixelOffset = offset;
			}

			firstOffsetY = first;
			limitOffestY = limit;
		}
	}
}
