/*
 * Exposes one static switch, consoleEnabled, fixed at true.
 */
using LunarConsolePluginInternal;

namespace LunarConsolePlugin
{

public static class LunarConsoleSettings
{
    public static readonly bool consoleEnabled = true;
}

}
