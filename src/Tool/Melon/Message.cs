/*
 * Writes a coloured line to the MelonLoader console through MelonLogger.Msg.
 */
using System;
using MelonLoader;

namespace MOD_Telvevik.Tool.Melon
{
    internal static class Message
    {
        public static void Logger(string message, ConsoleColor color)
        {
            MelonLogger.Msg(color, message);
        }
    }
}
