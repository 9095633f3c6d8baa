/*
 * Static shared values; Board multiplies tile columns and rows by BASETILE_WIDTH and
 * BASETILE_HEIGHT to place tiles.
 */
using UnityEngine;

namespace Scoria {
	public class GameData {

		////////////////////////////////////////
		//	Global game values
		//
		//
		public static float BASETILE_WIDTH = 10f;
		public static float BASETILE_HEIGHT = -10f;
		
		public static int PLAYER1_STARTTILE = 115;
		public static int PLAYER2_STARTTILE = 16;
		
		public static Quaternion PLAYER1_STARTROTATION = Quaternion.Euler(0f,180f,0f);
	}
}
