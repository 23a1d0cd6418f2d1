/*
 * Static loggers that write one line per message to standard error, prefixed by the type
 * argument's name and the level. LogicLog and GameLog exist to supply that name, so
 * LogSystem<LogicLog>.Warn("x") prints "[LogicLog Warn] x".
 */
using System;

namespace hcore
{
    public class LogSystem<T>
    {
        public static void Error(string msg)
        {
            Write("Error", msg);
        }

        public static void Warn(string msg)
        {
            Write("Warn", msg);
        }

        public static void Debug(string msg)
        {
            Write("Debug", msg);
        }

        static void Write(string level, string msg)
        {
            Console.Error.WriteLine("[" + typeof(T).Name + " " + level + "] " + msg);
        }
    }
}

namespace hEngine { }

public class LogicLog : hcore.LogSystem<LogicLog>
{
}

public class GameLog : hcore.LogSystem<GameLog>
{
}
