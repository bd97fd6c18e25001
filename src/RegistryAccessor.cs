/*
 * Static facade over the Windows registry whose public methods call through internal delegate
 * fields instead of calling Microsoft.Win32 directly. Each field starts as a Default_ method that
 * forwards to RegistryKey or Registry. Assembly code can reassign those fields, or the root-key
 * properties, to redirect every later call. Reset restores all of them to the real registry, and
 * the root keys are wrapped once at type initialisation and again on each Reset.
 */
using Microsoft.Win32;

namespace Telravio.Common.Abstractions
{
    public static class RegistryAccessor
    {        
        /// <summary>
        /// The delegate field is read at call time, so a replacement assigned later is used by
        /// every following call.
        /// </summary>
        public static IRegistryKey OpenBaseKey(RegistryHive hive, RegistryView view) =>
                OpenBaseKeyInternal(hive, view);

        /// <summary>
        /// The opened root key is returned wrapped, so callers hold an IRegistryKey and dispose it
        /// through the wrapper.
        /// </summary>
        internal static IRegistryKey Default_OpenBaseKey(RegistryHive hive, RegistryView view) =>
            RegistryKeyWrapper.Wrap(RegistryKey.OpenBaseKey(hive, view));
        
        #region GetValue

        /// <summary>
        /// A null valueName addresses the key's unnamed default value.
        /// </summary>
        public delegate object GetValueDelegate(string keyName, string valueName = null, object defaultValue = null);

        /// <summary>
        /// keyName is a full path that begins with a root name. Registry.GetValue returns null if
        /// the key is missing and returns defaultValue if only the value is missing.
        /// </summary>
        public static object GetValue(string keyName, string valueName = null, object defaultValue = null) =>
            GetValueInternal(keyName, valueName, defaultValue);

        internal static object Default_GetValue(string keyName, string valueName, object defaultValue) =>
            Registry.GetValue(keyName, valueName, defaultValue);

        #endregion GetValue

        #region SetValue

        public delegate void SetValueDelegate(string keyName, string valueName, object value);

        /// <summary>
        /// Registry.SetValue creates the key if it is absent and infers the value kind from the
        /// object's type.
        /// </summary>
        public static void SetValue(string keyName, string valueName, object value) =>
            SetValueInternal(keyName, valueName, value);

        internal static void Default_SetValue(string keyName, string valueName, object value) =>
            Registry.SetValue(keyName, valueName, value);

        public delegate void SetValueWithKindDelegate(string keyName, string valueName, object value, RegistryValueKind valueKind);

        /// <summary>
        /// Lets the caller fix the stored kind, for example writing an int as
        /// RegistryValueKind.QWord instead of the inferred DWord.
        /// </summary>
        public static void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind) =>
            SetValueWithKindInternal(keyName, valueName, value, valueKind);

        internal static void Default_SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind) =>
            Registry.SetValue(keyName, valueName, value, valueKind);

        #endregion SetValue

        #region Properties

        public delegate IRegistryKey OpenBaseKeyDelegate(RegistryHive hive, RegistryView view);

        internal static OpenBaseKeyDelegate OpenBaseKeyInternal = Default_OpenBaseKey;
        
        internal static GetValueDelegate GetValueInternal = Default_GetValue;

        internal static SetValueDelegate SetValueInternal = Default_SetValue;

        /// <summary>
        /// This needs its own delegate type because the four-argument overload does not fit
        /// SetValueDelegate. Each initialiser binds the Default_SetValue overload whose signature
        /// matches its delegate.
        /// </summary>
        internal static SetValueWithKindDelegate SetValueWithKindInternal = Default_SetValue;

        /// <summary>
        /// Disposing this wrapper disposes the RegistryKey object obtained from
        /// Registry.ClassesRoot.
        /// </summary>
        public static IRegistryKey ClassesRoot { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.ClassesRoot);

        public static IRegistryKey CurrentConfig { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.CurrentConfig);

        public static IRegistryKey CurrentUser { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.CurrentUser);

        public static IRegistryKey LocalMachine { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.LocalMachine);

        public static IRegistryKey PerformanceData { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.PerformanceData);

        public static IRegistryKey Users { get; internal set; } = RegistryKeyWrapper.Wrap(Registry.Users);

        #endregion Properties

        /// <summary>
        /// Builds new wrappers for every root and gives each delegate back its Default_ method, so
        /// no replacement stays in effect.
        /// </summary>
        internal static void Reset()
        {
            ClassesRoot = RegistryKeyWrapper.Wrap(Registry.ClassesRoot);
            CurrentConfig = RegistryKeyWrapper.Wrap(Registry.CurrentConfig);
            CurrentUser = RegistryKeyWrapper.Wrap(Registry.CurrentUser);
            LocalMachine = RegistryKeyWrapper.Wrap(Registry.LocalMachine);
            PerformanceData = RegistryKeyWrapper.Wrap(Registry.PerformanceData);
            Users = RegistryKeyWrapper.Wrap(Registry.Users);

            OpenBaseKeyInternal = Default_OpenBaseKey;

            GetValueInternal = Default_GetValue;

            SetValueInternal = Default_SetValue;

            SetValueWithKindInternal = Default_SetValue;
        }
    }
}
