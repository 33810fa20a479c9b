/*
 * Checks that ServerSettings persists through the user settings store: a saved server survives a
 * reload, and an Autorun assignment is stored with no Save call.
 */
using System;
using System.Reflection;
using TVServerQuery.Query;
using TvServerQueryModel.Properties;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SavedServerIsReadBackFromDisk()
    {
        // A fresh GUID keeps this entry apart from entries saved by earlier runs, since settings
        // stay on disk.
        string name = Guid.NewGuid().ToString();
        ServerSettings.Instance.Settings.Add(new ServerSetting { ServerIp = "127.0.0.1", PortNumber = 7777, ServerName = name });
        ServerSettings.Save();

        Settings.Default.Reload();
        // Clearing the private cached instance forces Instance to be rebuilt from the reloaded
        // settings.
        typeof(ServerSettings).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.Contains(ServerSettings.Instance.Settings, s => s.ServerName == name && s.PortNumber == 7777);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AutorunIsSavedOnAssignment(bool value)
    {
        ServerSettings.Autorun = value;
        Settings.Default.Reload();
        Assert.Equal(value, ServerSettings.Autorun);
    }
}
