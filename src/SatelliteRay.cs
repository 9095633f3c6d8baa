/*
 * Runs a super weapon in two stages over the Board. Arming places target markers on random tiles
 * and plays a lock sound; two seconds later it hands back to the base class, which calls
 * TurnIntro. Firing walks the target list one entry at a time. Each step spawns an explosion,
 * scales it and the marker, and reports any piece on that tile to Level. After 1.2 seconds
 * RemoveTarget drops the head of the list and fires again. When the list is empty, the holder is
 * destroyed and the level phase completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scoria
{
	public class SatelliteRay : SuperWeapon
	{
		public List<GameObject> targets;
		/// <summary>
		/// Parallel to targets: entry i is the tile index of targets[i], and both lists lose their
		/// head together.
		/// </summary>
		private List<int> targetTiles;

		public AudioClip targetSound; // a sound for when the targets spawn, i.e. "guidance locked"
		public AudioClip explosionSound;
		public int NumberOfTargets = 9;

		private Board _board;

		public override void ArmSuperWeapon()
		{

			targets = new List<GameObject>();
			targetTiles = new List<int>();

			Debug.LogWarning("Arming Super Laser!");

			// create a gameobject to hold the targets
			GameObject holder = new GameObject("TargetHolder");

			// place the targets on random board tiles
			_board = GameObject.Find("Board").GetComponent<Board>();
			for (int i = 0; i < NumberOfTargets; i++)
			{
				// instantiate a new target
				GameObject newTarget = Instantiate(Resources.Load("Tiles/Target") as GameObject);
				newTarget.name = "Target" + i;

				// Indices run from 0 to width*height-1, and repeats are possible, so two markers
				// can land on the same tile.
				int tileNumber = UnityEngine.Random.Range(0, _board.boardWidth * _board.boardHeight);
				targetTiles.Add(tileNumber);

				// add it to the list of targets
				targets.Add(newTarget);

				// parent it to the holder
				newTarget.transform.parent = holder.transform;
				_board.UpdatePieceLocation(newTarget, tileNumber);
			}

			_audioSource.PlayOneShot(targetSound);
			Invoke("OnSuperWeaponComplete", 2.0f);
		}

		private void OnSuperWeaponComplete()
		{
			base.ArmSuperWeapon();
		}

		public override void FireSuperWeapon()
		{
			Debug.LogWarning("Firing Super Laser!");
			Fire();

		}
		private void Fire()
		{
			if (targets.Count < 1)
			{
				Destroy(GameObject.Find("TargetHolder"));
				base.FireSuperWeapon();
				return;
			}
			GameObject explosion = Instantiate(Resources.Load("Prefabs/Explosion") as GameObject);
			explosion.transform.position = targets[0].transform.position;
			explosion.transform.parent = GameObject.Find("TargetHolder").transform;
			explosion.name = targets[0].name + "explosion";
			
			// animate the explosion effect
			_audioSource.PlayOneShot(explosionSound);
			iTween.ScaleTo(explosion, iTween.Hash("x", 2, "y", 2, "z", 2, "time", 1.0f));

			iTween.ScaleTo(targets[0], iTween.Hash("x", 2.0f, "z", 2.0f, "time", 1.0f, "delay", 0.2f));

			if(_board.objectLayer[targetTiles[0]] != null)
			{
				GetComponent<Level>().OnPieceAttacked(_board.objectLayer[targetTiles[0]]);
			}
			
			Invoke("RemoveTarget", 1.2f);
		}
		public void RemoveTarget()
		{
			if (targets.Count < 1)
			{
				Destroy(GameObject.Find("TargetHolder"));
				base.FireSuperWeapon();
				return;
			}
			// Leaves no second removal pending. The explosion is found by the name that Fire gave
			// it.
			CancelInvoke("RemoveTarget");
			GameObject.Find(targets[0].name + "explosion").SetActive(false);
			targets[0].SetActive(false);
			targets.RemoveAt(0);
			targetTiles.RemoveAt(0);
			Fire();
		}
	}


	public class SuperWeapon : MonoBehaviour
	{
		protected LevelPhaseManager _levelPhaseManager;
		protected AudioSource _audioSource;

		/// <summary>
		/// Both fields come from components on this same object.
		/// </summary>
		void Start()
		{
			_audioSource = GetComponent<AudioSource>();
			_levelPhaseManager = GetComponent<LevelPhaseManager>();
		}

		public virtual void ArmSuperWeapon()
		{
			_levelPhaseManager.TurnIntro();
		}

		public virtual void FireSuperWeapon()
		{
			_levelPhaseManager.OnLevelPhaseComplete();
		}

	}
}
