// The start. It does the engine's part for the scene DemoLevel: it builds what the scene file would
// hold, registers that under "DemoLevel", loads it and runs the console player on the console.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scoria
{
	public static class DemoLevel
	{
		public static void Main()
		{
			Load();
			ConsolePlayer.Run(Console.In);
		}

		/// <summary>
		/// Registers the scene and has it loaded at the end of the next frame.
		/// </summary>
		public static void Load()
		{
			ConsolePlayer.RegisterLevel("DemoLevel", Build);
			Application.LoadLevel("DemoLevel");
		}

		private static void Build()
		{
			// As the engine does, fields are set while the objects are inactive, before they wake.
			GameObject level = new GameObject("Level");
			level.SetActive(false);
			level.AddComponent<AudioSource>();
			Level game = level.AddComponent<Level>();
			game.moveSound = Sound("move");
			game.attackSound = Sound("attack");
			game.discardSound = Sound("discard");
			game.deathSound = Sound("death");
			game.selectCardAudio = Sound("select card");
			LevelPhaseManager levelPhaseManager = level.AddComponent<LevelPhaseManager>();
			levelPhaseManager.newTurnAudio = Sound("new turn");
			levelPhaseManager.weaponPhaseAudio = Sound("weapon phase");
			SatelliteRay satelliteRay = level.AddComponent<SatelliteRay>();
			satelliteRay.targetSound = Sound("target");
			satelliteRay.explosionSound = Sound("explosion");

			GameObject ui = new GameObject("UI");
			ui.SetActive(false);
			UI interfaceController = ui.AddComponent<UI>();
			AddButton<TrashButton>(ui, "Trash").discardAudio = Sound("discard");
			AddButton<GoButton>(ui, "Go");

			Countdown countdown = Child(ui, "CountdownGroup").AddComponent<Countdown>();
			countdown._digits = new List<GameObject>();
			for (int i = 1; i <= 4; i++)
				countdown._digits.Add(Child(countdown.gameObject, "Digit" + i));

			interfaceController.playersIcon = new List<GameObject>();
			interfaceController.hearts = new List<GameObject>();
			for (int player = 1; player <= 2; player++)
			{
				interfaceController.playersIcon.Add(Child(ui, "Player" + player + "Icon"));
				Hearts hearts = Child(ui, "Player" + player + "Hearts").AddComponent<Hearts>();
				hearts.hearts = new GameObject[3];
				for (int i = 0; i < 3; i++)
					hearts.hearts[i] = Child(hearts.gameObject, "Heart" + (i + 1));
				interfaceController.hearts.Add(hearts.gameObject);
			}

			level.SetActive(true);
			ui.SetActive(true);
		}

		private static AudioClip Sound(string name)
		{
			return new AudioClip { name = name };
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		private static T AddButton<T>(GameObject ui, string name) where T : Button
		{
			GameObject go = Child(ui, name);
			T button = go.AddComponent<T>();
			button.standardButton = Child(go, "Standard");
			button.disableButton = Child(go, "Disabled");
			button.rolloverButton = Child(go, "Rollover");
			return button;
		}
	}
}
