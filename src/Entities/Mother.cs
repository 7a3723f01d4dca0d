/*
 * Builds a chain of Tumor nodes that grows toward the player and shrinks back when the player
 * leaves. Each Update checks whether the player is within angerRadius of any node and, if a flag
 * is named, whether it is set. While both hold, a new node is added every growTime frames.
 * Otherwise the newest node is removed every shrinkTime frames. The first node is added to the
 * scene in Awake and later ones as they are created; removed nodes are flagged through
 * Tumor.Removing before leaving the list.
 */
using System;
using System.Collections.Generic;
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.LivingBreathingHelper.Entities
{   [CustomEntity("LivingBreathingHelper/Mother")]

	public class Mother : Entity
	{
		private int growTimeCounter;
		private int growTime;
		private int shrinkTimeCounter;
		private int shrinkTime;
		private int angerRadius;
		private int jumpSize;
		private int maximumNodeCount;
		private float rotationSpeed;
		private int hitboxRadius;
		private string spriteName;
		private bool wormMode;
		private float wormAngle;
		private string flagName;
		private string growSoundName;

		private List<Tumor> tumors = new List<Tumor>();
		public Mother(EntityData data, Vector2 offset) : base(data.Position + offset)
		{
			// set values
			growTime = (int)Math.Ceiling(data.Float("growTime", 0) * 60);
			// Seconds become whole frames at 60 per second, rounded up: 0.5 s gives 30 frames and
			// 0.51 s gives ceil(30.6) = 31.
			shrinkTime = (int)Math.Ceiling(data.Float("shrinkTime", 0) * 60);
			angerRadius = data.Int("angerRadius", 0);
			jumpSize = data.Int("jumpSize", 0);
			maximumNodeCount = data.Int("maximumNodeCount", 0);
			// A count of 0 is turned into a cap too large to be reached in practice.
			if (maximumNodeCount == 0) maximumNodeCount = 999999;
			rotationSpeed = data.Float("rotationSpeed", 0);
			hitboxRadius = data.Int("hitboxRadius", 0);
			spriteName = data.String("sprite");
			wormMode = data.Bool("wormMode", false);
			flagName = data.String("flag");
			growSoundName = data.String("growSound");

			// add the initial tumor
			tumors.Add(new Tumor(Position, true, rotationSpeed, hitboxRadius, spriteName, 0));

			// set the time
			growTimeCounter = growTime;
			shrinkTimeCounter = shrinkTime;
		}
		public override void Awake(Scene scene)
		{
			// The first node is only added to the scene here, since the constructor has no scene
			// to add it to.
			scene.Add(tumors[0]);
		}
		
		public override void Update()
		{
			base.Update();
			List<Entity> players = Scene.Tracker.GetEntities<Player>();
			if (players.Count < 1) return;
			Player player = players[0] as Player;
			
			// angers
			bool anger = false;
            foreach (Tumor tumor in tumors)
			{
				// One node within the radius is enough; the distance must be strictly less than
				// angerRadius.
				if ((player.Position - tumor.Position).Length() < angerRadius) anger = true;
			}
			Level level = Scene as Level;
			if (anger && (string.IsNullOrEmpty(flagName) || level.Session.GetFlag(flagName)))
			{
				// Holding the shrink counter at full while angry means shrinking restarts with a
				// full shrinkTime delay once the player leaves.
				shrinkTimeCounter = shrinkTime;


				// growth / anger logic
                growTimeCounter--;
                if (growTimeCounter == 0)
				{
					growTimeCounter = growTime;
					// The new node sits jumpSize pixels from the newest node toward the player:
					// with the tip at (0,0), the player at (30,40) and jumpSize 10, away is
					// (0.6,0.8) and the node lands at (6,8).
					Vector2 tip = tumors[tumors.Count - 1].Position;
					Vector2 away = Calc.SafeNormalize(player.Position - tip);

					if (tumors.Count < maximumNodeCount)
					{
						Audio.Play(growSoundName, tip);
						// wormy line?
						if (wormMode)
						{
							// The direction's angle is passed to the new node as its base sprite
							// rotation.
							wormAngle = (float)Math.Atan2(away.Y, away.X);
							tumors.Add(new Tumor(tip + (away * jumpSize), false, rotationSpeed, hitboxRadius, spriteName, wormAngle));
						}
						else tumors.Add(new Tumor(tip + (away * jumpSize), false, rotationSpeed, hitboxRadius, spriteName, 0));
						Scene.Add(tumors[tumors.Count - 1]);
					}
					else if (wormMode)
					{
						Audio.Play(growSoundName, tip);
						wormAngle = (float)Math.Atan2(away.Y, away.X);
                        tumors.Add(new Tumor(tip + (away * jumpSize), false, rotationSpeed, hitboxRadius, spriteName, wormAngle));
                        Scene.Add(tumors[tumors.Count - 1]);
						tumors[0].Removing();
						tumors.RemoveAt(0);
                    }
				}


			}
			// if the anger radius hasn't been reached, start shrinking the blob
			else
			{
				// Growth after the player returns always waits a full growTime.
				growTimeCounter = growTime;
				shrinkTimeCounter--;
				if (shrinkTimeCounter == 0)
				{
					shrinkTimeCounter = shrinkTime;
					// The last remaining node is never removed.
					if (tumors.Count > 1)
					{
						tumors[tumors.Count - 1].Removing();
						tumors.RemoveAt(tumors.Count - 1);
					}
				}
			}
		}
	}
}
