// Plays the host's part, as Everest and the game do: loads the module, builds a Mother from the map
// attributes on the command line and runs the level frame by frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.Entities;
using Celeste.Mod.LivingBreathingHelper;
using Celeste.Mod.LivingBreathingHelper.Entities;
using Microsoft.Xna.Framework;
using Monocle;

public static class Host
{
	private static Type[] modTypes = typeof(LivingBreathingHelperModule).Assembly.GetTypes();

	public static EverestModule LoadModule()
	{
		EverestModule module = (EverestModule)Activator.CreateInstance(modTypes.First(t => t.IsSubclassOf(typeof(EverestModule))));
		module._Settings = (EverestModuleSettings)Activator.CreateInstance(module.SettingsType);
		module._Session = (EverestModuleSession)Activator.CreateInstance(module.SessionType);
		module._SaveData = (EverestModuleSaveData)Activator.CreateInstance(module.SaveDataType);
		module.Load();
		return module;
	}

	// NAME=VALUE is a map attribute, setflag=NAME sets a session flag, and player=X,Y,FRAMES puts
	// the player at X,Y and runs the level that many frames.
	public static Level Run(params string[] args)
	{
		EntityData data = new EntityData();
		Level level = new Level();
		Entity mother = null;
		Player player = null;
		string nodes = "";
		int frame = 0;
		foreach (string arg in args)
		{
			string[] pair = arg.Split('=', 2);
			if (pair[0] == "setflag") level.Session.SetFlag(pair[1]);
			else if (pair[0] != "player") data.Values[pair[0]] = pair[1];
			else
			{
				if (mother == null)
				{
					Type type = modTypes.First(t => t.GetCustomAttribute<CustomEntityAttribute>()?.IDs.Contains("LivingBreathingHelper/Mother") == true);
					level.Add(mother = (Entity)Activator.CreateInstance(type, data, Vector2.Zero));
				}
				float[] at = pair[1].Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				if (player == null) level.Add(player = new Player(Vector2.Zero));
				player.Position = new Vector2(at[0], at[1]);
				for (int i = 0; i < at[2]; i++)
				{
					level.Update();
					frame++;
					List<Entity> tumors = level.Tracker.GetEntities<Tumor>();
					Entity tip = tumors[^1];
					string now = $"{tumors.Count} nodes, tip at {tip.Position}";
					if (now != nodes) Console.WriteLine($"frame {frame}: {nodes = now}, rotation {tip.Get<Sprite>().Rotation}");
					if (player?.Dead == true)
					{
						Console.WriteLine($"frame {frame}: player died");
						player = null;
					}
				}
			}
		}
		return level;
	}

	public static void Main(string[] args)
	{
		EverestModule module = LoadModule();
		Console.WriteLine($"loaded {module.GetType().Name}, log levels {string.Join(", ", Logger.Levels)}");
		Run(args);
	}
}
