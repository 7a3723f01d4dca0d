/*
 * Each node is a circular hazard with a sprite that spins at a set speed. Contact kills the player
 * once the node is 20 frames old, unless it has been marked for removal. A marked node stays in
 * the scene for 20 more frames, harmless, and then removes itself.
 */
using System;
using Celeste.Mod.Entities;
using Monocle;
using Microsoft.Xna.Framework;
using FMOD.Studio;

namespace Celeste.Mod.LivingBreathingHelper.Entities
{
	public class Tumor : Entity
	{
		// the worm value
		private float angleWorm;
		// the node type
		private string spriteNamed;
		private bool FirstOne;
		private float rotatorSpeed;
		private int hitboxSize;
		private Sprite sprite;
		private int timeSinceSpawned = 0;
		private int timeSinceRemoved = 0;
		private bool Death = false;
		private float randomRotationExtra;
		/// <summary>
		/// This static value is drawn once and shared, so every first node starts from the same
		/// random angle.
		/// </summary>
		private static float randomRotation = Calc.NextFloat(Calc.Random, (float)Math.PI * 2);

		public Tumor(Vector2 position, bool firstOne, float rotationSpeed, int hitboxRadius, string spriteName, float wormAngle) : base(position)
		{
			FirstOne = firstOne;
			rotatorSpeed = rotationSpeed;
			hitboxSize = hitboxRadius;
			spriteNamed = spriteName;
			angleWorm = wormAngle;
			Collider = new Circle(hitboxSize);
			Add(new PlayerCollider(OnPlayer));
			Add(sprite = GFX.SpriteBank.Create(spriteNamed));
			// Non-first nodes start at the worm angle, which is 0 unless the mother runs in worm
			// mode.
			sprite.Rotation = FirstOne ? randomRotation : angleWorm;
		}

		public override void Update()
		{
			base.Update();
			timeSinceSpawned++;
			// rotatorSpeed is in radians a second, stepped at an assumed 60 Updates per second.
			randomRotationExtra += rotatorSpeed / 60;
			sprite.Rotation = (FirstOne ? randomRotation : angleWorm) + randomRotationExtra;
			// A removed node leaves the level once the spawn grace's 20 frames have passed.
			if (Death && ++timeSinceRemoved >= 20) RemoveSelf();
		}

		private void OnPlayer(Player player)
		{
			Vector2 direction = Calc.SafeNormalize(player.Center - Center);
			// The 20-frame check gives a freshly spawned node a grace period before it can kill.
			if (timeSinceSpawned >= 20 && !Death) player.Die(direction,false,true);
		}

		public void Removing()
		{
			Death = true;
		}

	}
}
