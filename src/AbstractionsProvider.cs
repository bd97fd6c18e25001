/*
 * Holds two process-wide service slots, an activator and a command-line runner, which start as the
 * default implementations and can be replaced by code in this assembly through the internal
 * setters.
 */
using System;

namespace Telravio.Common.Abstractions
{
    public static class AbstractionsProvider
    {
        /// <summary>
        /// Puts fresh default instances back into both slots, undoing any replacement.
        /// </summary>
        internal static void Reset()
        {
            Activator = new DefaultActivator();

            CommandLine = new DefaultCommandLine();
        }

        /// <summary>
        /// 激活器
        /// </summary>
        public static IActivator Activator { get; internal set; } = new DefaultActivator();
        /// <summary>
        /// 命令行提供者
        /// </summary>
        public static ICommandLine CommandLine { get; internal set; } = new DefaultCommandLine();
    }
}
