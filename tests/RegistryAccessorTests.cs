using System;
using System.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telravio.Common.Abstractions.Tests
{
    /// <summary>
    /// Runs against Mono's file-backed registry under a key of the tests' own, deleted afterwards.
    /// </summary>
    public class RegistryAccessorTests : IDisposable
    {
        /// <summary>
        /// Key objects take paths relative to their own key; the static accessors take FullPath.
        /// </summary>
        private const string KeyPath = @"Software\TelravioAbstractionsTests";
        private const string FullPath = @"HKEY_CURRENT_USER\" + KeyPath;

        public void Dispose()
        {
            // Resetting first keeps a swapped delegate or root out of the following tests.
            RegistryAccessor.Reset();
            // Passing false keeps this from throwing when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false);
        }

        [Fact]
        public void SetValueAndGetValueByFullPath()
        {
            RegistryAccessor.SetValue(FullPath, "text", "abc");
            RegistryAccessor.SetValue(FullPath, "number", 42, RegistryValueKind.DWord);

            Assert.Equal("abc", RegistryAccessor.GetValue(FullPath, "text"));
            // A DWord value comes back as a boxed int.
            Assert.Equal(42, RegistryAccessor.GetValue(FullPath, "number"));
            // A missing value yields the supplied default.
            Assert.Equal("none", RegistryAccessor.GetValue(FullPath, "missing", "none"));
        }

        [Fact]
        public void BaseKeyValues()
        {
            using (var root = RegistryAccessor.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            using (var key = root.CreateSubKey(KeyPath, true))
            {
                Assert.Equal("HKEY_CURRENT_USER", root.Name);
                key.SetValue("a", "one");
                key.SetValue("b", new[] { "x", "y" }, RegistryValueKind.MultiString);

                // A MultiString value comes back as a string array.
                Assert.Equal(new[] { "x", "y" }, key.GetValue("b"));
                // Name order is not relied on, so both sides are sorted.
                Assert.Equal(new[] { "a", "b" }, key.GetValueNames().OrderBy(n => n));
                key.DeleteValue("a");
                Assert.Equal("gone", key.GetValue("a", "gone"));
                // Deleting a missing value is silent by default; asking to throw on missing gives
                // ArgumentException.
                key.DeleteValue("a");
                Assert.Throws<ArgumentException>(() => key.DeleteValue("a", true));
            }
        }

        [Fact]
        public void RootProperties()
        {
            Assert.Equal("HKEY_CLASSES_ROOT", RegistryAccessor.ClassesRoot.Name);
            Assert.Equal("HKEY_CURRENT_CONFIG", RegistryAccessor.CurrentConfig.Name);
            Assert.Equal("HKEY_CURRENT_USER", RegistryAccessor.CurrentUser.Name);
            Assert.Equal("HKEY_LOCAL_MACHINE", RegistryAccessor.LocalMachine.Name);
            Assert.Equal("HKEY_PERFORMANCE_DATA", RegistryAccessor.PerformanceData.Name);
            Assert.Equal("HKEY_USERS", RegistryAccessor.Users.Name);
        }

        [Fact]
        public void SubKeys()
        {
            var root = RegistryAccessor.CurrentUser;
            // ReadWriteSubTree lets the subkeys created below be changed through this handle.
            using (var key = root.CreateSubKey(KeyPath, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                // This also creates "child"; GetSubKeyNames lists only direct children, so "grand"
                // does not appear.
                key.CreateSubKey(@"child\grand").Dispose();
                key.CreateSubKey("other").Dispose();
                // CreateSubKey(name) must ask for a writable key, as RegistryKey's does; Mono ignores the flag.
                Assert.Equal(true, typeof(IRegistryKey).GetMethod("CreateSubKey", new[] { typeof(string), typeof(bool) }).GetParameters()[1].DefaultValue);
                Assert.Equal(new[] { "child", "other" }, key.GetSubKeyNames().OrderBy(n => n));
                // A missing subkey gives null rather than an exception, with or without a
                // permission check.
                Assert.Null(key.OpenSubKey("missing"));
                Assert.Null(key.OpenSubKey("missing", RegistryKeyPermissionCheck.ReadSubTree));

                key.DeleteSubKey("other");
                // Repeated deletes are silent unless asked to throw, for single keys and whole
                // trees alike.
                key.DeleteSubKey("other");
                Assert.Throws<ArgumentException>(() => key.DeleteSubKey("other", true));
                key.DeleteSubKeyTree("child");
                key.DeleteSubKeyTree("child");
                Assert.Throws<ArgumentException>(() => key.DeleteSubKeyTree("child", true));
                Assert.Empty(key.GetSubKeyNames());
            }
            using (var read = root.OpenSubKey(KeyPath, RegistryKeyPermissionCheck.ReadSubTree))
            using (var write = root.OpenSubKey(KeyPath, true))
            {
                write.SetValue("v", "w");
                // Registry names are case-insensitive, so the reported name may differ in case.
                Assert.Equal(FullPath, read.Name, StringComparer.OrdinalIgnoreCase);
                Assert.Equal("w", read.GetValue("v"));
            }
        }

        [Fact]
        public void SwappedDelegatesAndRootsTakeEffectUntilReset()
        {
            RegistryAccessor.GetValueInternal = (k, v, d) => "fake " + v;
            RegistryAccessor.SetValueInternal = (k, v, o) => throw new InvalidOperationException(v);
            RegistryAccessor.SetValueWithKindInternal = (k, v, o, kind) => throw new NotSupportedException(v);
            // OpenBaseKey goes through this delegate, so a null here reaches the caller.
            RegistryAccessor.OpenBaseKeyInternal = (h, v) => null;
            // The root properties are settable as well and also come back on Reset.
            RegistryAccessor.CurrentUser = RegistryAccessor.Users;

            Assert.Equal("fake x", RegistryAccessor.GetValue(FullPath, "x"));
            Assert.Throws<InvalidOperationException>(() => RegistryAccessor.SetValue(FullPath, "x", 1));
            Assert.Throws<NotSupportedException>(() => RegistryAccessor.SetValue(FullPath, "x", 1, RegistryValueKind.DWord));
            Assert.Null(RegistryAccessor.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default));
            Assert.Equal("HKEY_USERS", RegistryAccessor.CurrentUser.Name);

            // Reset must restore every delegate and root; the real calls below would fail
            // otherwise.
            RegistryAccessor.Reset();

            RegistryAccessor.SetValue(FullPath, "x", "real");
            RegistryAccessor.SetValue(FullPath, "y", 1, RegistryValueKind.DWord);
            Assert.Equal("real", RegistryAccessor.GetValue(FullPath, "x"));
            Assert.Equal(1, RegistryAccessor.GetValue(FullPath, "y"));
            Assert.Equal("HKEY_CURRENT_USER", RegistryAccessor.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default).Name);
            Assert.Equal("HKEY_CURRENT_USER", RegistryAccessor.CurrentUser.Name);
        }
    }
}
