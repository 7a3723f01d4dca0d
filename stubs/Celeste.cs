// Stand-in for the game Celeste, its engine Monocle, the Everest mod loader and FMOD, which can't
// be had here: only the members that the mod and the example call, doing just enough to run them.
using System;
using System.Collections.Generic;
using System.Globalization;
using Celeste;
using FMOD.Studio;
using Microsoft.Xna.Framework;
using Monocle;

namespace Monocle
{
	public class Component
	{
		public Entity Entity;
		public virtual void Update() { }
	}

	public abstract class Collider { }

	public class Circle : Collider
	{
		public float Radius;
		public Circle(float radius) { Radius = radius; }
	}

	public class Sprite : Component
	{
		public float Rotation;
	}

	public class Entity
	{
		public Vector2 Position;
		public Collider Collider;
		public Scene Scene;
		private List<Component> components = new List<Component>();
		public Entity(Vector2 position) { Position = position; }
		public Vector2 Center => Position;
		public void Add(Component component)
		{
			component.Entity = this;
			components.Add(component);
		}
		public T Get<T>() where T : Component => components.Find(c => c is T) as T;
		/// <summary>
		/// This stub removes the entity from the tracker at once, and Scene.Update uses the tracker
		/// as its entity list. Monocle's RemoveSelf only queues the removal until the scene next
		/// updates its lists.
		/// </summary>
		public void RemoveSelf()
		{
			Scene.Tracker.Entities.Remove(this);
			Scene = null;
		}
		public virtual void Awake(Scene scene) { }
		public virtual void Update()
		{
			foreach (Component component in components.ToArray()) component.Update();
		}
	}

	public class Tracker
	{
		public List<Entity> Entities = new List<Entity>();
		/// <summary>
		/// This stub matches every entity that is a T or derives from it, with no Tracked attribute
		/// needed. Monocle's Tracker throws for a type not marked Tracked.
		/// </summary>
		public List<Entity> GetEntities<T>() where T : Entity => Entities.FindAll(e => e is T);
	}

	public class Scene
	{
		public Tracker Tracker = new Tracker();
		private List<Entity> waking = new List<Entity>();
		public void Add(Entity entity)
		{
			entity.Scene = this;
			Tracker.Entities.Add(entity);
			waking.Add(entity);
		}
		// One frame: wakes the entities added since the last one, then updates every entity.
		public void Update()
		{
			List<Entity> woken = waking;
			waking = new List<Entity>();
			foreach (Entity entity in woken) entity.Awake(this);
			foreach (Entity entity in Tracker.Entities.ToArray()) if (entity.Scene == this) entity.Update();
		}
	}

	public static class Calc
	{
		public static Random Random = new Random();
		public static float NextFloat(Random random, float max) => (float)random.NextDouble() * max;
		public static Vector2 SafeNormalize(Vector2 vector) => vector == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(vector);
	}
}

namespace Celeste
{
	public class Player : Entity
	{
		public bool Dead;
		public Player(Vector2 position) : base(position) { }
		/// <summary>
		/// This stub ignores all three arguments and always kills. The game's Die can decline, as
		/// for an invincible player, and returns a dead body.
		/// </summary>
		public void Die(Vector2 direction, bool evenIfInvincible, bool registerDeathInStats)
		{
			Dead = true;
			RemoveSelf();
		}
	}

	public class PlayerCollider : Component
	{
		private Action<Player> onCollide;
		public PlayerCollider(Action<Player> onCollide) { this.onCollide = onCollide; }
		public override void Update()
		{
			foreach (Player player in Entity.Scene.Tracker.GetEntities<Player>())
				if (Vector2.Distance(player.Position, Entity.Position) < ((Circle)Entity.Collider).Radius) onCollide(player);
		}
	}

	public class Session
	{
		private HashSet<string> flags = new HashSet<string>();
		public bool GetFlag(string flag) => flags.Contains(flag);
		public void SetFlag(string flag) => flags.Add(flag);
	}

	public class Level : Scene
	{
		public Session Session = new Session();
	}

	public class EntityData
	{
		public Vector2 Position;
		public Dictionary<string, string> Values = new Dictionary<string, string>();
		public string String(string key, string defaultValue = null) => Values.GetValueOrDefault(key, defaultValue);
		public float Float(string key, float defaultValue) => Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		public int Int(string key, int defaultValue) => Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		public bool Bool(string key, bool defaultValue) => Values.TryGetValue(key, out string value) ? bool.Parse(value) : defaultValue;
	}

	// Art can't be had here: every sprite is a blank one.
	public class SpriteBank
	{
		public Sprite Create(string id) => new Sprite();
	}

	public static class GFX
	{
		public static SpriteBank SpriteBank = new SpriteBank();
	}

	public static class Audio
	{
		// The sound device's stand-in: prints the event and where it plays.
		public static EventInstance Play(string path, Vector2 position)
		{
			Console.WriteLine($"sound {path} at {position}");
			return new EventInstance();
		}
	}
}

namespace Celeste.Mod
{
	public enum LogLevel { Info }

	public static class Logger
	{
		public static Dictionary<string, LogLevel> Levels = new Dictionary<string, LogLevel>();
		public static void SetLogLevel(string tag, LogLevel level) => Levels[tag] = level;
	}

	public class EverestModuleSettings { }
	public class EverestModuleSession { }
	public class EverestModuleSaveData { }

	public abstract class EverestModule
	{
		public EverestModuleSettings _Settings;
		public EverestModuleSession _Session;
		public EverestModuleSaveData _SaveData;
		public abstract Type SettingsType { get; }
		public abstract Type SessionType { get; }
		public abstract Type SaveDataType { get; }
		public abstract void Load();
		public abstract void Unload();
	}
}

namespace Celeste.Mod.Entities
{
	public class CustomEntityAttribute : Attribute
	{
		public string[] IDs;
		public CustomEntityAttribute(params string[] ids) { IDs = ids; }
	}
}

namespace FMOD.Studio
{
	public class EventInstance { }
}
