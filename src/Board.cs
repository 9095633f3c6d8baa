/*
 * Keeps an 11 by 11 grid of tile meshes and an object layer that maps each tile index to the
 * player standing on it, where index = column + row * width. Start builds the tiles and the layer,
 * and AddPlayer registers pieces. TestMovementVector and TestAttackVector walk a path of step
 * offsets and place marker tiles, which ClearMovementVector later removes. MovePiece and
 * AttackPiece update the layer at once, run timed iTween animations, and then use Invoke to call
 * MoveComplete or AttackComplete, which tell the acting player's Controller the action is done.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scoria {
	public class Board : MonoBehaviour {

		public AudioClip attackSound;
		public AudioClip moveSound;
		
		/// <summary>
		/// Set in Start from the "Level" object, so every PlayOneShot here needs Start to have run
		/// first.
		/// </summary>
		private AudioSource _source;
		public List<GameObject> _tiles;
		
		// LIsts of game objects that currently exist
		public List<GameObject> _objectLayer;
		
		// Tile player pieces and indexes
		private List<GameObject> _players;
		
		/// <summary>
		/// Actor of the latest MovePiece or AttackPiece, read later by the delayed callbacks. If a
		/// new action starts before a callback fires, that callback notifies the newer actor.
		/// </summary>
		private BasePlayer _currentPlayer;
		
		// board dimensions
		private int _boardWidth = 11;
		private int _boardHeight = 11;
		
		// External access
		public List<GameObject> tiles {
			set {
				_tiles = value;
			} get {
				return _tiles;
			}
		}
		public List<GameObject> objectLayer {
			get {
				return _objectLayer;
			}
		}
		public int boardWidth {
			get {
				return _boardWidth;
			}
		}
		
		public int boardHeight {
			get {
				return _boardHeight;
			}
		}
		
		
		void Start()
		{
			_source = GameObject.Find("Level").GetComponent<AudioSource>();
			
			// Create Arrays
			CreateEmptyPiecesList();
			// Both helpers return early if their list already exists, because AddPlayer may build
			// them before Start runs.
			CreateEmptyObjectLayer();
			
			// Create board
			GameObject board = new GameObject("Squares");
			board.transform.parent = transform;
			
			tiles = new List<GameObject>();
			// Tile i sits at column i % width and row i / width. The width, 11, is odd, so
			// alternating on i alone still gives a checkerboard. Example: i = 115 gives column 5,
			// row 10, local position (50, 0, -100), since BASETILE_HEIGHT is negative.
			for (int i=0;i<_boardWidth*_boardHeight;i++) {
				GameObject block = Instantiate(Resources.Load("Tiles/"+((i%2!=0)?"WhiteSquare":"BlackSquare")) as GameObject);
				block.name = "Tile_"+i;
				block.transform.parent = board.transform;
				block.transform.localPosition = new Vector3((i%_boardWidth)*GameData.BASETILE_WIDTH,0,((i/_boardWidth))*GameData.BASETILE_HEIGHT);
				tiles.Add(block);
			}
			
			// Create list of pieces
			GameObject pieces = new GameObject("Pieces");
			pieces.transform.parent = transform;
		}
		
		private void PlayWalkSound()
		{
			_source.PlayOneShot(moveSound);
		}
		
		private void CreateEmptyObjectLayer()
		{
			if (_objectLayer != null) {
				return;
			}
			// One null slot per tile. A slot later holds the player GameObject standing there, not
			// its mesh.
			_objectLayer = new List<GameObject>();
			for (int i=0;i<_boardHeight*_boardWidth;i++) {
				_objectLayer.Add(null);
			}
		}
		
		private void CreateEmptyPiecesList()
		{
			if (_players != null) {
				return;
			}
			_players = new List<GameObject>();
		}



		public void AddPlayer(GameObject player)
		{
			CreateEmptyObjectLayer();
			CreateEmptyPiecesList();
			BasePlayer pieceData = player.GetComponent<BasePlayer>();
			
			GameObject pieceMesh = null;
			if (pieceData.type == BasePlayer.PlayerType.human) {
				pieceMesh = Instantiate(Resources.Load("Pieces/BlueGamePiece") as GameObject);
			} else {
				pieceMesh = Instantiate(Resources.Load("Pieces/RedGamePiece") as GameObject);
			}
			UpdatePieceLocation(pieceMesh,pieceData.tileNumber);
			
			
			// The layer stores the player object, while pieceData.piece below keeps the mesh that
			// the animations move.
			_objectLayer[pieceData.tileNumber] = player;
			_players.Add(player);
			
			
			pieceMesh.transform.parent = transform;
			pieceMesh.transform.position = new Vector3(pieceMesh.transform.position.x,2.2f,pieceMesh.transform.position.z);
			
			pieceData.piece = pieceMesh;
		}
		
		/// <summary>
		/// Uses the same column and row mapping as the tiles in Start, so anything given tile n
		/// lines up with Tile_n in the Board's frame.
		/// </summary>
		public void UpdatePieceLocation(GameObject piece, int tileNumber)
		{
			// Get the current location on the grid
			piece.transform.localPosition = new Vector3((tileNumber%_boardWidth)*GameData.BASETILE_WIDTH,0,(tileNumber/_boardWidth)*GameData.BASETILE_HEIGHT);
		}
		
		public bool TestAttackVector(int startTile,Vector2[] testDirections)
		{
			// Reports whether any tile visited along the path is occupied and marks each occupied
			// one. Unlike TestMovementVector, it keeps walking past occupied tiles.
			bool success = false;
			GameObject testArea = new GameObject("TestArea");
			int newPosition = startTile;
			for (int i=0;i<testDirections.Length;i++) {
				// Each step is checked against the current column and row, because the flat index
				// alone would wrap across rows. From tile 10 (column 10), a step of x = 1 reaches
				// index 11, which is column 0 of the next row, but x here is 11, so the step is
				// rejected.
				int x = (int)(testDirections[i].x+(newPosition%_boardWidth));
				int y = (int)(testDirections[i].y+(newPosition/_boardWidth));

				if (x < 0 || x >= _boardWidth) {
					// A step off the board fails the whole vector, even if an earlier tile was
					// occupied.
					return (false);
				}
				if (y < 0 || y >= _boardHeight) {
					return (false);
				}
				
				// Normal desltas
				newPosition += (int)(testDirections[i].x+ (testDirections[i].y*_boardWidth));
				
				// Make sure it is in bounds
				if (newPosition < 0 || newPosition > _objectLayer.Count-1) {
					return false;
				}
				
				// Check if there is another player on the tile
				if (_objectLayer[newPosition] != null)
				{
					GameObject testSquare = Instantiate(Resources.Load("Tiles/ValidSelect") as GameObject);
					success = true;
					testSquare.transform.parent = testArea.transform;
					UpdatePieceLocation(testSquare,newPosition);
				}
				
				
			}
			
			return success;
		}
		
		public bool TestMovementVector(int startTile,Vector2[] testDirections)
		{
			// Succeeds only if every step lands on an empty tile inside the board. Each tile
			// reached gets a ValidSelect marker; the first blocked tile gets an InvalidSelect
			// marker and ends the walk.
			bool success = true;
			// Check free spaces
			GameObject testArea = new GameObject("TestArea");
			int newPosition = startTile;
			for (int i=0;i<testDirections.Length;i++) {
				
				int x = (int)(testDirections[i].x+(newPosition%_boardWidth));
				int y = (int)(testDirections[i].y+(newPosition/_boardWidth));

				if (x < 0 || x >= _boardWidth) {
					return (false);
				}
				if (y < 0 || y >= _boardHeight) {
					return (false);
				}
				
				// Normal desltas
				newPosition += (int)(testDirections[i].x+ (testDirections[i].y*_boardWidth));
				
				// Make sure it is in bounds
				if (newPosition < 0 || newPosition > _objectLayer.Count-1 || _objectLayer[newPosition] != null) {
					success = false;
				}
				
				
				// Temp - show the playing position
				string tileColor = "Tiles/"+((success)?"ValidSelect":"InvalidSelect");
				
				GameObject testSquare = Instantiate(Resources.Load(tileColor) as GameObject);
				testSquare.transform.parent = testArea.transform;
				UpdatePieceLocation(testSquare,newPosition);
				
				// Move to next step if didn't crash
				if (!success) {
					break;
				} 
				
			}
			
			return success;
		}
		
		/// <summary>
		/// GameObject.Find returns only one active "TestArea", and Destroy takes effect at the end
		/// of the frame, so each one is made inactive first and all of them are cleared.
		/// </summary>
		public void ClearMovementVector()
		{
			GameObject go = GameObject.Find("TestArea");
			while (go) {
				go.SetActive(false);
				Destroy(go);
				go = GameObject.Find("TestArea");
			}
		}
		
		public GameObject AttackPiece(BasePlayer player, Vector2[] attackDirections)
		{
			ClearMovementVector();
			GameObject pieceMesh = player.piece;
			GameObject capturedPiece = null;
			_source.PlayOneShot(attackSound);
			
			// aim weapon
			int newPosition = player.tileNumber;
			for (int i=0;i<attackDirections.Length;i++) {
				// Facing changes only for steps whose x and y differ. For a diagonal such as (1,
				// -1) both branches run and the y rule wins (180 degrees); steps like (1, 1) leave
				// the facing as it is.
				if (attackDirections[i].x !=attackDirections[i].y) {
					if (attackDirections[i].x == 1) {
						pieceMesh.transform.localRotation = Quaternion.Euler(0,-90,0);
					} else if (attackDirections[i].x == -1) {
						pieceMesh.transform.localRotation = Quaternion.Euler(0,90,0);
					}

					if (attackDirections[i].y == 1) {
						pieceMesh.transform.localRotation = Quaternion.Euler(0,0,0);
					} else if (attackDirections[i].y == -1) {
						pieceMesh.transform.localRotation = Quaternion.Euler(0,180,0);
					}
				}
				
				// Activate the weapon
				iTween.RotateTo(player.weapon,iTween.Hash("z",-90f,"time",0.3f));
				
				// Normal desltas
				newPosition += (int)(attackDirections[i].x+ (attackDirections[i].y*_boardWidth));
				
				// The first occupied tile on the path is the target, and the loop stops there.
				if (_objectLayer[newPosition] != null)
				{
					// Check for collisions with other players
					capturedPiece = _objectLayer[newPosition];
					
					float tileHeight = _objectLayer[newPosition].transform.position.y;
						
					//Jump up
					iTween.MoveTo(capturedPiece,iTween.Hash("y",tileHeight + 5f,"time",0.15f,"delay",0.15f));
					// Fall down
					iTween.MoveTo(capturedPiece,iTween.Hash("y",tileHeight,"time",0.15f,"delay",0.45f));
						
					GameObject.Find("Level").GetComponent<Level>().OnPieceAttacked(capturedPiece);
					
					break;
				}
			}
			
			_currentPlayer = player;
			// The caller gets the captured piece, or null, at once; the Controller hears about it
			// only after this delay.
			Invoke("AttackComplete",0.75f);
			// Let the controller know that we move the player
			
			return capturedPiece;
		}
		
		public void MovePiece(BasePlayer player, Vector2[] moveDirections)
		{
			ClearMovementVector();
			GameObject pieceMesh = player.piece;
			// The old tile is freed before the walk and the new one claimed after it, so the layer
			// shows the final position while the mesh is still animating.
			_objectLayer[player.tileNumber] = null;
			_currentPlayer = player;
			// Find the destination tile
			int newPosition = player.tileNumber;
			Vector3 currentPosition = pieceMesh.transform.position;
			for (int i=0;i<moveDirections.Length;i++) {
				currentPosition.x += moveDirections[i].x*GameData.BASETILE_WIDTH;
				currentPosition.z += moveDirections[i].y*GameData.BASETILE_HEIGHT;

				
				// Animate the piece
				iTween.MoveTo(pieceMesh,iTween.Hash("x",currentPosition.x,"z",currentPosition.z,"time",0.25f,"delay",0.5f*i));
				Invoke("PlayWalkSound",0.5f*i);
				
				// rotate toward new direction
				if (moveDirections[i].x !=moveDirections[i].y) {
					if (moveDirections[i].x == 1) {
						iTween.RotateTo(pieceMesh,iTween.Hash("y",-90f,"time",0.1f,"delay",0.5f*i));
					} else if (moveDirections[i].x == -1) {
						iTween.RotateTo(pieceMesh,iTween.Hash("y",90f,"time",0.1f,"delay",0.5f*i));
					}
					
					if (moveDirections[i].y == 1) {
						iTween.RotateTo(pieceMesh,iTween.Hash("y",0f,"time",0.1f,"delay",0.5f*i));
					} else if (moveDirections[i].y == -1) {
						iTween.RotateTo(pieceMesh,iTween.Hash("y",180f,"time",0.1f,"delay",0.5f*i));
					}
				}
				
				// Normal desltas
				newPosition += (int)(moveDirections[i].x+ (moveDirections[i].y*_boardWidth));
			}
			
			// Add them to the right tile index
			player.tileNumber = newPosition;
			_objectLayer[player.tileNumber] = player.gameObject;
			
			Invoke("MoveComplete",0.5f*moveDirections.Length);
			
			
			
		}
		
		/// <summary>
		/// Prints a text grid of the object layer, X for occupied and 0 for empty, one line per
		/// board row.
		/// </summary>
		public void TextDisplayBoard()
		{
			string temp = "";
			for (int i=0;i<_objectLayer.Count;i++) {
				temp += (_objectLayer[i] != null)?"X":"0";
				if (i%_boardWidth == _boardWidth-1) {
					temp += '\n';
				}
			}
			print(temp);
		}
		
		public void MoveComplete()
		{
			TextDisplayBoard();
			_currentPlayer.gameObject.GetComponent<Controller>().OnActionComplete();
		}
		
		public void AttackComplete()
		{
			print (_currentPlayer);
			print (_currentPlayer.weapon);
			// Let the controller know we finished
			iTween.RotateTo(_currentPlayer.weapon,iTween.Hash("z",0f,"time",0.3f));
			TextDisplayBoard();
			_currentPlayer.gameObject.GetComponent<Controller>().OnActionComplete();
		}
	}

}
