/*
 * Registers the helper with Everest. It exposes a static Instance and typed accessors for
 * settings, session and save data, all of which are empty classes.
 */
using System;
using System.Runtime.CompilerServices;
using Celeste.Mod.Entities;
using FMOD.Studio;

namespace Celeste.Mod.LivingBreathingHelper;

public class LivingBreathingHelperModule : EverestModule
{
    public static LivingBreathingHelperModule Instance { get; private set; }

    public override Type SettingsType => typeof(LivingBreathingHelperModuleSettings);
    /// <summary>
    /// Each accessor casts the base module's stored object to the type named in the matching Type
    /// override above.
    /// </summary>
    public static LivingBreathingHelperModuleSettings Settings => (LivingBreathingHelperModuleSettings)Instance._Settings;

    public override Type SessionType => typeof(LivingBreathingHelperModuleSession);
    public static LivingBreathingHelperModuleSession Session => (LivingBreathingHelperModuleSession)Instance._Session;

    public override Type SaveDataType => typeof(LivingBreathingHelperModuleSaveData);
    public static LivingBreathingHelperModuleSaveData SaveData => (LivingBreathingHelperModuleSaveData)Instance._SaveData;

    public LivingBreathingHelperModule()
    {
        // The static accessors read through Instance, so they work only after this constructor has
        // run.
        Instance = this;
        // Messages under this tag are logged at Info level and above.
        Logger.SetLogLevel("LivingBreathingHelperModule", LogLevel.Info);
    }

    /// <summary>
    /// Load and Unload hook nothing, so the helper needs no setup or teardown beyond entity
    /// registration.
    /// </summary>
    public override void Load()
    {
    }

    public override void Unload()
    {
    }
}
/// <summary>
/// The settings, session and save data types declare no members, so nothing is stored through them.
/// </summary>
public class LivingBreathingHelperModuleSettings : EverestModuleSettings
{
}
public class LivingBreathingHelperModuleSession : EverestModuleSession
{

}
public class LivingBreathingHelperModuleSaveData : EverestModuleSaveData
{
}
