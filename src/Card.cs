/*
 * Sets up one playable card and reacts to clicks on it. SetupCard takes a cost type, step offsets
 * and a 3 by 3 tile layout, loads a matching graphic, fits the BoxCollider to it, and places a
 * tile piece at each layout slot. A click toggles selection only for a card held by a
 * Player-tagged hand on its human turn. In the action phase, the click also passes the card to
 * HumanController.SelectCard.
 */
using UnityEngine;

namespace Scoria {
	public class Card : MonoBehaviour {
		public enum CostType {
			move,
			attack,
			magic
		}
		
		public AudioClip selectCardAudio;
		
		private Vector2[] _directionList;
		public bool selected = false;
		public CostType costType = CostType.move;
		public GameObject holder;
		
		private AudioSource _audioSource;
		
		// External Access
		public Vector2[] directionList {
			get {
				return _directionList;
			}
		}
		
		/////////////////////
		//	Monobehavior(s)
		//
		void Start()
		{
			GameObject go = GameObject.Find("Level");
			_audioSource = go.GetComponent<AudioSource>();
			// Start replaces any inspector value with the Level's clip.
			selectCardAudio = go.GetComponent<Level>().selectCardAudio;
		}
		
		void Update()
		{
			
		}
		
		public void SetupCard(CostType cardType,Vector2[] directionList,int[] tileLayout)
		{
			_directionList = directionList;
			GameObject cardGraphic = null;
			
			switch (cardType) {
				case (CostType.attack):
				cardGraphic = Instantiate(Resources.Load("Cards/AttackCard") as GameObject);
				break;
				
				case (CostType.move):
				cardGraphic = Instantiate(Resources.Load("Cards/MoveCard") as GameObject);
				break;
				
				case (CostType.magic):
				cardGraphic = Instantiate(Resources.Load("Cards/MagicCard") as GameObject);
				break;
			}
			costType = cardType;
			
			// Set the collider to match the card
			
			BoxCollider bx = GetComponent<BoxCollider>();
			// Sizing the collider to the graphic's mesh bounds makes the area OnMouseDown responds
			// to match the card's shape.
			bx.center = cardGraphic.GetComponent<MeshFilter>().sharedMesh.bounds.center;
			bx.size = cardGraphic.GetComponent<MeshFilter>().sharedMesh.bounds.size;
			
			 // Add the different tiles
			 // needs a tile type number coordinates x and y.
			 GameObject t = null;
			 for (int i=0;i<tileLayout.Length;i++) {
				t = null;
				// Codes 1 to 10 pick a tile type, and 11 to 14 pick a start tile named
				// "StartTile". A 0 or any other code leaves t null, and that slot is skipped.
				switch(tileLayout[i]) {
					case(1):
					t = Instantiate(Resources.Load("Cards/TileType1") as GameObject);
					break;
					
					case(2):
					t = Instantiate(Resources.Load("Cards/TileType2") as GameObject);
					break;
					
					case(3):
					t = Instantiate(Resources.Load("Cards/TileType3") as GameObject);
					break;
					
					case(4):
					t = Instantiate(Resources.Load("Cards/TileType4") as GameObject);
					break;
					
					case(5):
					t = Instantiate(Resources.Load("Cards/TileType5") as GameObject);
					break;
					
					case(6):
					t = Instantiate(Resources.Load("Cards/TileType6") as GameObject);
					break;
					
					case(7):
					t = Instantiate(Resources.Load("Cards/TileType7") as GameObject);
					break;
					
					case(8):
					t = Instantiate(Resources.Load("Cards/TileType8") as GameObject);
					break;
					
					case(9):
					t = Instantiate(Resources.Load("Cards/TileType9") as GameObject);
					break;
					
					case(10):
					t = Instantiate(Resources.Load("Cards/TileType10") as GameObject);
					break;
					
					case (11):
					t = Instantiate(Resources.Load("Cards/StartNorth") as GameObject);
					t.name = "StartTile";
					break;
					
					case (12):
					t = Instantiate(Resources.Load("Cards/StartWest") as GameObject);
					t.name = "StartTile";
					break;
					
					case (13):
					t = Instantiate(Resources.Load("Cards/StartEast") as GameObject);
					t.name = "StartTile";
					break;
					
					case (14):
					t = Instantiate(Resources.Load("Cards/StartSouth") as GameObject);
					t.name = "StartTile";
					break;
				}
				
				if(t == null) {
					continue;
				} 
				
				t.transform.parent = transform;
				t.transform.localRotation = Quaternion.Euler(-90,0,0);
				// Slot i of tileLayout uses entry i of the graphic's tileLocations, so that array
				// needs at least as many entries as the layout.
				t.transform.localPosition = cardGraphic.GetComponent<CardGraphic>().tileLocations[i];
				
			 }
			 
			cardGraphic.transform.parent = transform;
		}
		
		void OnMouseDown()
		{
			if (holder == null || holder.tag != "Player" || !holder.GetComponent<HumanController>().currentTurn) {
				return;
			}
			
			if (selected) {
				selected = false;
				// Stopping the running tween first keeps rapid clicks from stacking moves.
				// Selected cards rise to y = -10 and deselected ones drop back to y = -20.
				iTween.Stop(gameObject);
 				iTween.MoveTo(gameObject,iTween.Hash("y",-20f,"time",0.25f));
			} else {
				// Keep track of the ownership
				selected = true;
				_audioSource.PlayOneShot(selectCardAudio);
				iTween.Stop(gameObject);
 				iTween.MoveTo(gameObject,iTween.Hash("y",-10f,"time",0.25f));
			}
			
			if (holder.GetComponent<PlayerPhaseManager>().currentPhase == PlayerPhaseManager.PlayerPhase.action) {
				
					// This runs on both select and deselect, so SelectCard sees every toggle made
					// during the action phase.
					holder.GetComponent<HumanController>().SelectCard(this);
			}
		}
	}
}
