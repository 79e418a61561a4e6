/*
 * Reads private fields of the game and its states by reflection for the scenarios' checks.
 */
using System;
using System.Reflection;
using FarmFury;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// Reads the game's private state for the checks.
    /// </summary>
    public static class Probe
    {
        public static object Field(object target, string name)
        {
            // Walks from the runtime type up through its base types, because GetField does not
            // return private fields declared on a base class; the nearest declaration wins, and an
            // absent name throws MissingFieldException.
            for (System.Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(name);
        }

        internal static XnGameStateManager<GameStates> States(Game1 game)
        {
            return (XnGameStateManager<GameStates>)Field(game, "stateManager");
        }

        internal static GameStates Current(Game1 game)
        {
            return States(game).CurrentState;
        }

        internal static T State<T>(Game1 game, GameStates key) where T : class
        {
            // The as cast gives null when the stored state is not a T.
            return States(game).GetState(key) as T;
        }
    }
}
